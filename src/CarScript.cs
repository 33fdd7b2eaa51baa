/*
 * Controls one car that can be AI-driven or player-driven and reacts to its damage events. Awake
 * subscribes to CarDamageDetection events, and OnDestroy unsubscribes. While the player drives,
 * Update turns input into steering and speed. Damage swaps the sprite by remaining health, and
 * death makes the wreck final. SetPlayer and DropPlayer switch control and the physics layer.
 * SetPlayer removes the AI navigation components for good.
 */
using UnityEngine;

[RequireComponent(typeof(CarDamageDetection))]
public class CarScript : MonoBehaviour {

	private Transform    _trns;
	private Rigidbody2D  _rig;

	private SpriteRenderer _rend;
	private CarDamageDetection _dmg;
	private AiMovingBase _navigation;
	private PolyNavAgent _polyNav;

	[SerializeField] private float       _acceleration;
	[SerializeField] private float       _braking;
	[SerializeField] private float       _steering;

	private bool _isPlayer;

	[SerializeField] private Sprite[] _carStates;
	private int _currentState;

	private GameObject _fireDamageAnim;

	/// <summary>
	/// Set only on death, and never cleared. Update stops all control once it is set, and nearby
	/// detectors prune the car.
	/// </summary>
	public bool IsDestroyed { get; private set; }
	//////////////////////////////////////////
	private void Awake()
	{
		_trns      = transform;
		_rig       = GetComponent<Rigidbody2D>();

		_rend      = GetComponent<SpriteRenderer>();
		_navigation = GetComponent<AiMovingBase>();
		_polyNav = GetComponent<PolyNavAgent>();

		_dmg       = GetComponent<CarDamageDetection>();
		_dmg.Damage += OnDamage;
		_dmg.Death  += OnDeath;
		_dmg.CatchFire += OnCatchFire;
		_dmg.StopFire  += OnStopFire;
	}

	private void OnDestroy()
	{
		_dmg.Damage -= OnDamage;
		_dmg.Death  -= OnDeath;
		_dmg.CatchFire -= OnCatchFire;
		_dmg.StopFire  -= OnStopFire;
	}

	private void Update()
	{
		if(IsDestroyed){
			return;
		}

		PlayerControl();
	}

	private void PlayerControl()
	{
		if(!_isPlayer){
			return;
		}

		// The editor reads keyboard axes, while builds read the on-screen
		// "HorizontalM"/"VerticalM" axes. The Car button is checked in both cases.
		if(Application.isEditor){
			PerformSteering(Input.GetAxis("Horizontal"));
			// The int cast truncates the axis, so partial input does nothing: 0.6 becomes 0, and
			// only a full 1 or -1 counts.
			PerformAcceleration((int) Input.GetAxis("Vertical"));

			if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Car")){
				DropPlayer();
			}
		}else{
			PerformSteering(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("HorizontalM"));
			PerformAcceleration((int) UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("VerticalM"));

			if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Car")){
				DropPlayer();
			}
		}
	}

	private void DropPlayer()
	{
		_isPlayer = false;
		// The driver exits 1.3 units to the car's local left.
		Vector3 exitPosition = _trns.position - _trns.right*1.3f;

		CharacterManagerScript.Instance.LeaveCar(exitPosition);
		gameObject.layer = LayerMask.NameToLayer("CarAI");
	}

	public void SetPlayer()
	{
		_isPlayer = true;
		StopNavigation();

		gameObject.layer = LayerMask.NameToLayer("Car");

		if(SoundManager.Instance){
			SoundManager.Instance.PlaySound(SoundManager.SoundName.CarDoor);
		}
	}

	public void PerformSteering(float steeringRotation)
	{
		// Below 0.5 units of speed the car cannot turn.
		if(_rig.velocity.magnitude < 0.5f){
			return;
		}

		// Positive input lowers z, turning clockwise. The turn is scaled by _steering and frame
		// time.
		var z = transform.localEulerAngles.z - steeringRotation*_steering * Time.deltaTime;
		transform.localEulerAngles = new Vector3(0f, 0f, z);
	}

	public void PerformAcceleration(int dir)
	{
		// Only the forward part of the velocity is kept, so sideways sliding is dropped each
		// frame.
		var velocity = Vector2.Dot(_rig.velocity, _trns.up);
		
		if(dir > 0){
			velocity += _acceleration*Time.deltaTime;

		}else if(dir < 0){
			// Reverse sets the speed to -_braking directly instead of adding to it. With no input,
			// the forward speed is kept unchanged.
			velocity = -_braking;
		}
		
		_rig.velocity  = _trns.up * velocity;
		// Zeroing spin keeps collisions from rotating the car; only steering turns it.
		_rig.angularVelocity = 0f;
	}

	private void OnDamage(float healthRate)
	{
		int max = _carStates.Length - 1;
		// With 4 sprites, max is 3. Full health (1) gives sprite 0, 0.5 gives floor(1.5) = 1, and
		// 0 gives 3, the wreck.
		_currentState = Mathf.FloorToInt(max - max*healthRate);
		_rend.sprite = _carStates[_currentState];
	}

	private void StopNavigation()
	{
		Destroy(_navigation);
		Destroy(_polyNav);
	}

	private void OnDeath()
	{
		IsDestroyed = true;

		if(_isPlayer){
			CharacterManagerScript.Instance.OnCharDeath(); // new player selection
		}

		// Navigation is removed so a dead AI car stops moving on its own.
		StopNavigation();

		_currentState = _carStates.Length - 1;
		_rend.sprite = _carStates[_currentState];

		Boom();

		if(_fireDamageAnim){
			// Fire keeps burning on the wreck for 3 seconds.
			Destroy(_fireDamageAnim, 3f);
		}
	}

	private void Boom()
	{
		var prefab = Instantiate(LinkerScript.Instance.BoomPrefab);
		prefab.transform.position = transform.position;
		Destroy(prefab, 0.8f);

		if(SoundManager.Instance){
			SoundManager.Instance.PlaySound(SoundManager.SoundName.Explosion);
		}
	}

	private void OnCatchFire()
	{
		// Repeated fire events keep a single fire animation.
		if(_fireDamageAnim){
			return;
		}

		_fireDamageAnim = Instantiate(LinkerScript.Instance.FireDamagePrefab);
		_fireDamageAnim.transform.SetParent(_trns, false);
		_fireDamageAnim.transform.localScale = Vector3.one;
	}

	private void OnStopFire()
	{
		if(_fireDamageAnim){
			Destroy(_fireDamageAnim);
		}
	}
}
