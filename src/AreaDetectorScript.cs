/*
 * Keeps a list of the cars currently inside this object's 2D trigger and picks the closest one.
 * The choice is remade only when a car enters or leaves, not every frame. The result is read
 * through GetNearestCar and also drives whether the car button is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaDetectorScript : MonoBehaviour {

	private CarScript                 _nearestCar;
	private Transform                 _trns;
	private readonly List<CarScript> _cars = new List<CarScript>();

	private void Awake()
	{
		_trns = transform;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.CompareTag("Car")){
			CarScript cs = coll.GetComponent<CarScript>();

			// Guards against a second enter event for the same car, so each car appears in the
			// list once.
			if(!_cars.Contains(cs)){
				_cars.Add(cs);
				CalculateMatchCar();
			}
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if(coll.CompareTag("Car")){
			CarScript cs = coll.GetComponent<CarScript>();

			if(_cars.Contains(cs)){
				_cars.Remove(cs);
				CalculateMatchCar();
			}
		}
	}

	public CarScript GetNearestCar()
	{
		return _nearestCar;
	}

	private void CalculateMatchCar()
	{
		const float maxDistance = 9999f;
		float distance = maxDistance;

		_nearestCar = null;
		// Destroyed cars are pruned before choosing, so a wrecked car is never offered as the
		// nearest.
		_cars.RemoveAll((c) => c.IsDestroyed);

		foreach (CarScript car in _cars) {
			float dist = Vector2.Distance(_trns.position, car.transform.position);

			if(dist < distance){
				distance = dist;
				_nearestCar = car;
			}
		}

		// The Unity object converts to bool, so the button is shown when a car was found and
		// hidden when none is left.
		LinkerScript.Instance.CarButton.SetActive(_nearestCar);
	}
}
