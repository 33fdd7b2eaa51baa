using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class AutoAimScript : MonoBehaviour {

	public static AutoAimScript Instance;

	public GameObject AimUi;       
	[SerializeField] private LayerMask _targetLayer;   // mask of targets (enemy, bariers)
	[SerializeField] private float     _maxAimDistance;// distance of target capture
	[SerializeField] private int       _scanFreq = 100;// count of "lazar" iterations

	private readonly List<GameObject> _targetsList = new List<GameObject>(); // found targets 

    private GameObject _nearestTarget;   // nearest target

	private Transform  _trns;
	private Transform  _aimTrns; // transform of aim

	private Vector3    _defaultAimPosition; // UI aim position if target absence
	private Transform  _charTrns;

	private void Awake()
	{
		Instance = this;
		_trns    = transform;
		_aimTrns = AimUi.transform;
	}

	private void Start()
	{
		_charTrns = CharacterManagerScript.Instance.transform;
	}

	private void Update()
	{
		ScanFireZone();
		SetAimTarget();
	}

	private void OnEnable()
	{
		AimUi.SetActive(true);
	}

	private void OnDisable()
	{
		if(AimUi){
			AimUi.SetActive(false); // set off the UI aim if autoaim is off
		}
	}

	/// <summary>
	/// Null when the last scan found no target.
	/// </summary>
	public Vector2? GetTargetPosition()
	{
		if(_nearestTarget){
			return _nearestTarget.transform.position;
		}

		return null;
	}

	/// <summary>
	/// Nearest hit wins. 9999 only seeds the search, since rays never reach past _maxAimDistance.
	/// </summary>
	private void SetAimTarget() // select target for shoot
	{
		const float maxDistance = 9999f;
		float distance = maxDistance;

		_nearestTarget = null;

		// A target hit by several rays appears several times in the list, which does not change
		// the result.
		foreach (var target in _targetsList) { // sorting found targets
			float dist = Vector2.Distance(_trns.position, target.transform.position);

			if(dist < distance){
				distance = dist;
				_nearestTarget = target; 
			}
		}

		// With 0.7 the idle crosshair stays inside capture range: with _maxAimDistance 10 it sits
		// 7 units ahead.
		_defaultAimPosition = _charTrns.position + _charTrns.up*_maxAimDistance*0.7f; // set crosshair at a distance in front of character

		if(_nearestTarget){
			_aimTrns.position = _nearestTarget.transform.position; // assign UI aim target
		} else {
			_aimTrns.position = _defaultAimPosition;      // set if targets is absence
		}
	}

	/// <summary>
	/// The list is rebuilt every frame from two fans of rays spanning 90 degrees either side of
	/// facing, 180 degrees in all.
	/// </summary>
	private void ScanFireZone()
	{
		_targetsList.Clear();

		float z = _trns.eulerAngles.z;

		Quaternion rotateMin   = Quaternion.Euler(new Vector3(0f,0f,z-90f)); // left boaders or fire cone
		Quaternion rotateMax   = Quaternion.Euler(new Vector3(0f,0f,z+90f)); // right boaders or fire cone 

		Vector2    leftBorder  = rotateMin*Vector2.up; // left vector of fire cone   
		Vector2    target      = _trns.rotation*Vector2.up; // central vector of fire cone 
		Vector2    rightBorder = rotateMax*Vector2.up; // right vector of fire cone

		PerformFouthScan(leftBorder, target);  // scanning left side cone
		PerformFouthScan(target, rightBorder); // scanning right side cone
	}

	private void PerformFouthScan(Vector2 min, Vector2 max)
	{
		// Steps move along the straight chord between two unit vectors, so the rays are not at
		// equal angles. Only the ray direction matters, and the range comes from _maxAimDistance.
		var sliceOfBurst = (max.x - min.x) / _scanFreq;  // slice of ray collection x-axis
		var sliceOfStep  = (max.y - min.y) / _scanFreq;  // slice of ray collection y-axis

		var targetVector = min; // assign direction of target

		// The end vector is never cast: the last ray is at step 99/100 with _scanFreq 100. So the
		// centre ray is cast only by the second scan, and the right border never is.
		for(int i = 0; i < _scanFreq; ++i) {
			var result = Physics2D.Raycast(_trns.position, targetVector, _maxAimDistance, _targetLayer.value); // ray

			// shifting point sidewise
			targetVector.x += sliceOfBurst;
			targetVector.y += sliceOfStep;

			if(!result.collider){
				continue;
			}
			// if coming into
			_targetsList.Add(result.collider.gameObject);
		}
	}
}
