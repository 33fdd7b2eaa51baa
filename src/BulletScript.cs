using UnityEngine;

public class BulletScript : MonoBehaviour {
	[SerializeField] private float _showPower; // "Impact" for target

	public float Power { get; private set; }   // "Impact" for Hp damage 

	private void Awake()
	{
		Power = _showPower;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Bullets pass through each other. Any other trigger contact removes this one.
		if(coll.gameObject.CompareTag("Bullet")){return;}  // destroy bullet only if not bullet
		Destroy(gameObject);
	}

	private void OnBecameInvisible(){// destroy when off screen
		Destroy(gameObject);
	}
}
