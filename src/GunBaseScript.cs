/*
 * Base for guns held by the player. Fire plays the shot sound, spawns the muzzle effect and starts
 * a cooldown that Update counts down, refusing more shots until ShotDelay seconds have passed.
 * Subclasses can override Fire and ShowShotAnim.
 */
using UnityEngine;

public class GunBaseScript : MonoBehaviour 
{
    //SERIALIZE FIELDS----------------
    public Object BulletPrefab;

    public float BulletForce;
    
    public GameObject ShotObject;

    public float ShotDelay;
    private float _delayTimer;
    
    public Transform FirePosition;
    
    [SerializeField]
    protected CharAnimManager.GunType Type;
    //--------------------------------

    protected Transform Trns;

    [SerializeField]
    private SoundManager.SoundName _shotSound;
    
    private bool _isDelay;

    //AWAKE---------------------------
    protected virtual void Awake()
    {
        Trns = transform;
    }
    //--------------------------------

    //GET GUN TYPE--------------------
    public CharAnimManager.GunType GetGunType()
    {
        // The player's animator is switched to this type when the gun is equipped.
        return Type;
    }
    //--------------------------------

    //FIRE----------------------------
    public virtual bool Fire()
    {
        // Returning false tells an override that the cooldown blocked this shot; with ShotDelay
        // 0.2 at most about five shots a second get through.
        if (_isDelay) return false;

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(_shotSound);
        }
        
        StartDelayTimer();
        ShowShotAnim();
        return true;
    }
    //--------------------------------

    //SHOW SHOT EFFECT----------------
    protected virtual void ShowShotAnim()
    {
        if (!ShotObject) return;

        GameObject effect = Instantiate(ShotObject);
        Transform t = effect.transform;
        t.SetParent(Trns);
        t.position = FirePosition.position;
        // The effect is parented to the gun at FirePosition with no local rotation, so it faces
        // the way the gun does.
        t.localRotation = Quaternion.identity;
    }
    //--------------------------------

    //UPDATE--------------------------
    private void Update()
    {
        if (_isDelay)
        {
            _delayTimer -= Time.deltaTime;

            if (_delayTimer <= 0)
            {
                _isDelay = false;
            }
        }
    }
    //--------------------------------

    //START DELAY TIMER---------------
    private void StartDelayTimer()
    {
        _delayTimer = ShotDelay;
        _isDelay = true;
    }
    //--------------------------------
}
