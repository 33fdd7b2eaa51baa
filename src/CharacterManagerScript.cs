/*
 * Runs the player character: each frame it reads the cross-platform joystick and buttons, moves
 * and turns the body, fires the held gun and can switch into the nearest car. Its static Instance
 * and its Attack and Death events let bots and cops react, and Attack is raised on every frame the
 * fire button is held. DamageDetection on the same object reports fire, damage and death, which
 * update the HP bar, effects and animations. After death the GameMenu Continue event restores
 * health, gun, collider and controls, first leaving any car.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(DamageDetection))]
public class CharacterManagerScript : MonoBehaviour
{
    //static--------------------------
    public static CharacterManagerScript Instance;
    //--------------------------------

    //public---------------------------
    public float MoveSpeed;
    public Transform GunPosition;
    public AreaDetectorScript AreaDetector;
    public Slider HpBar;
    //--------------------------------
    
    //private--------------------------
    private Transform _trns;
    private Camera _cam;

    private CharAnimManager _anim;
    private Collider2D _coll;
    private Rigidbody2D _rig;
    private DamageDetection _dmg;
    
    private GunBaseScript _currentGun;
    private CarScript _currentCar;
    private GameObject _fireDamageAnim;

    private bool _isDead;
    private int _adsCounter;
    
    public delegate void EventContainer();
    //EVENTS--------------------------
    public event EventContainer Attack;
    public event EventContainer Death;
    //--------------------------------

    //AWAKE---------------------------
    private void Awake()
    {
        // Set in Awake so that other scripts can use it from their Start.
        Instance = this;

        _trns = transform;
        _cam = Camera.main;

        _anim = GetComponent<CharAnimManager>();
        _coll = GetComponent<Collider2D>();
        _rig = GetComponent<Rigidbody2D>();
        _dmg = GetComponent<DamageDetection>();
        
        _dmg.CatchFire += OnCatchFire;
        _dmg.StopFire += OnStopFire;
        _dmg.Damage += OnDamage;
        _dmg.Death += OnCharDeath;
    }
    //--------------------------------

    //ON DESTROY----------------------
    private void OnDestroy()
    {
        _dmg.CatchFire -= OnCatchFire;
        _dmg.StopFire -= OnStopFire;
        _dmg.Damage -= OnDamage;
        _dmg.Death -= OnCharDeath;
        
        GameMenu.Instance.Continue -= OnContinue;
    }
    //--------------------------------

    //START---------------------------
    void Start()
    {
        Initialize();
        GameMenu.Instance.Continue += OnContinue;
    }
    //--------------------------------

    //ON SPAWN------------------------
    private void Initialize()
    {
        SetGun();
        HpBar.value = 1;
    }
    //--------------------------------

    //UPDATE--------------------------
    private void Update ()
    {
        // Input is ignored after death until OnContinue clears the flag.
        if (_isDead) return;
        
        Vector2 move;
        move.x = CrossPlatformInputManager.GetAxis("Horizontal");
        move.y = CrossPlatformInputManager.GetAxis("Vertical");
        // Move runs before the fire check, so a held fire button's shoot animation and aim replace
        // the run animation and facing that Move set in the same frame.
        Move(move);

        if (CrossPlatformInputManager.GetButton("Fire"))
        {
            // Called every frame the button is held; the gun's own delay limits how often it
            // really shoots.
            OnFireButton();
        }
        else if (CrossPlatformInputManager.GetButtonUp("Fire"))
        {
            _anim.ToIdleAnim();
        }
        
        if (CrossPlatformInputManager.GetButtonDown("Car"))
        {
            ToCar(AreaDetector.GetNearestCar());
        }
    }
    //--------------------------------

    //ENTER CAR-----------------------
    private void ToCar(CarScript car)
    {
        // GetNearestCar may return no car, in which case nothing changes.
        if (!car) return;

        _currentCar = car;
        _cam.GetComponent<CameraManagerScript>().TargetTransform = _currentCar.transform;
        _cam.fieldOfView = 80;
        _currentCar.SetPlayer();
        
        // The character object is switched off while driving, which also stops this Update.
        gameObject.SetActive(false);
        _rig.isKinematic = true;
        ControlsManager.Instance.EnableControlPanel(ControlsManager.ControlType.CarControls);
        LinkerScript.Instance.CarButton.GetComponent<Image>().sprite = LinkerScript.Instance.CarButtonStates[1];

        _adsCounter++;

        // Triggers on every fifth entry: the counter goes 1 to 5, and at 5 it resets to 0 and a
        // video ad is requested if an AdsManager exists.
        if (_adsCounter > 4)
        {
            _adsCounter = 0;
            
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowVideo();
            }
        }
    }
    //--------------------------------

    //LEAVE CAR-----------------------
    public void LeaveCar(Vector2 spawnPosition)
    {
        _trns.position = spawnPosition;
        // The object is switched back on first because ToCar turned it off.
        gameObject.SetActive(true);
        
        EnableRig();

        if (_currentGun)
        {
            // The animator's gun type is set again from the held gun once the object is active.
            _anim.SetGunType(_currentGun.GetGunType());
        }
        
        _currentCar = null;
        _cam.GetComponent<CameraManagerScript>().TargetTransform = _trns;
        _cam.fieldOfView = 60;
        ControlsManager.Instance.EnableControlPanel(ControlsManager.ControlType.Joystick);
        LinkerScript.Instance.CarButton.GetComponent<Image>().sprite = LinkerScript.Instance.CarButtonStates[0];
    }
    //--------------------------------

    //ENABLE RIGIDBODY----------------
    private void EnableRig()
    {
        _rig.isKinematic = false;
    }
    //--------------------------------

    //SET GUN-------------------------
    public void SetGun(UnityEngine.Object gunPref = null)
    {
        // Any held gun is destroyed first, so calling with no prefab leaves the character with
        // fists.
        if (_currentGun) RemoveCurrentGun();

        if (!gunPref) return;
        
        GameObject g = Instantiate(gunPref) as GameObject;
        _currentGun = g.GetComponent<GunBaseScript>();
        _currentGun.transform.parent = transform;
        // The new gun is parented to the character and placed at GunPosition, facing the same way
        // as the body.
        _currentGun.transform.position = GunPosition.position;
        _currentGun.transform.rotation = _trns.rotation;
        _anim.SetGunType(_currentGun.GetGunType());
    }
    //--------------------------------

    //REMOVE GUN----------------------
    private void RemoveCurrentGun()
    {
        Destroy(_currentGun.gameObject);
        _currentGun = null;
        _anim.SetGunType(CharAnimManager.GunType.Fist);
    }
    //--------------------------------

    //FIRE----------------------------
    private void OnFireButton()
    {
        // Null when AutoAimScript finds no target, in which case the facing from Move is kept.
        Vector2? targetPos = AutoAimScript.Instance.GetTargetPosition();
        if (targetPos != null) LookAtTarget((Vector2)targetPos);

        if (_currentGun) _currentGun.Fire();
        _anim.ToShootAnim();
        
        try
        {
            // Invoking an event with no subscribers throws, and the catch turns that into a log
            // line.
            Attack();
        }
        catch (Exception)
        {
            Debug.Log("Attack event is empty.");
        }
    }
    //--------------------------------

    //MOVE----------------------------
    private void Move(Vector2 move)
    {
        // Distance per frame is speed times input times frame time: MoveSpeed 5, full right stick
        // (1, 0) and 0.02 s give 0.1 units along x.
        Vector2 moveVector = MoveSpeed * move * Time.deltaTime;

        Vector3 v = _trns.position;
        v.x += moveVector.x;
        v.y += moveVector.y;

        if (moveVector.x != 0 || moveVector.y != 0)
        {
            _anim.ToRunAnim();
            // Facing the new position turns the body toward the direction of travel.
            LookAtTarget(v);
        }
        else
        {
            _anim.ToIdleAnim();
        }
        
        _trns.position = v;
    }
    //--------------------------------

    //LOOK----------------------------
    private void LookAtTarget(Vector2 targetPos)
    {
        Vector2 targetVec = new Vector2(targetPos.x - _trns.position.x, 
            targetPos.y - _trns.position.y);
        // Atan2(x, y) measures the angle clockwise from world up; negating it gives the z rotation
        // that points the local up axis at the target. A target straight to the right gives 90, so
        // z becomes -90.
        float angle = (Mathf.Atan2(targetVec.x, targetVec.y)) * 180/Mathf.PI;
        _trns.eulerAngles = new Vector3(0, 0, -angle);
    }
    //--------------------------------

    //CATCH FIRE----------------------
    private void OnCatchFire()
    {
        // Only one fire effect is kept, however often the character catches fire.
        if (_fireDamageAnim) return;
        _fireDamageAnim = Instantiate(LinkerScript.Instance.FireDamagePrefab);
        _fireDamageAnim.transform.SetParent(_trns, false);
    }
    //--------------------------------

    //STOP FIRE-----------------------
    private void OnStopFire()
    {
        if (_fireDamageAnim) Destroy(_fireDamageAnim);
    }
    //--------------------------------

    //ON DAMAGE-----------------------
    private void OnDamage(float healthRate)
    {
        // Damage after death leaves the HP bar alone.
        if (_isDead) return;
        
        // healthRate is current over maximum health, so 30 of 100 shows the bar at 0.3.
        HpBar.value = healthRate;
        _anim.PlayDamageAnim();
        
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.CharDamage);
        }
    }
    //--------------------------------

    //ON CONTINUE---------------------
    private void OnContinue()
    {
        _isDead = false;
        
        if (_currentCar)
        {
            // A player who died while driving is put back on foot 1.5 units along the character's
            // right axis from the car.
            LeaveCar(_currentCar.transform.position + transform.right * 1.5f);
        }
        
        GetComponent<AutoAimScript>().enabled = true;
        SetGun();
        _coll.enabled = true;
        _anim.Continue();
        GetComponent<DamageDetection>().Continue();
        GetComponent<BloodSplasher>().HideBlood();
        HpBar.value = 1;
    }
    //--------------------------------

    //ON PLAYER DEATH-----------------
    public void OnCharDeath()
    {
        _isDead = true;
        GameMenu.Instance.OnEnd(false);

        try
        {
            Death();
        }
        catch (Exception)
        {
            Debug.LogError("Death event is empty.");
        }

        // Dying in a car skips the body changes below, since the character object is inactive;
        // OnContinue then takes the player out of the car.
        if (_currentCar) return;
        
        GetComponent<AutoAimScript>().enabled = false;
        
        
        if (_currentGun)
        {
            Destroy(_currentGun.gameObject);
        }
        
        _anim.PlayDeathAnim();
        _coll.enabled = false;

        if (_fireDamageAnim)
        {
            // The fire effect stays three seconds past death.
            Destroy(_fireDamageAnim, 3);
        }
    }
    //--------------------------------
}
