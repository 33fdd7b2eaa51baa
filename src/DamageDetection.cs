/*
 * Tracks health for the object it sits on and turns hits into events. Collisions with Car-tagged
 * bodies and triggers tagged Flame, Fist, Bullet or Boom call TakeDamage, and Flame also sets the
 * object burning for _fireTime seconds of damage each frame. After each hit CheckState raises
 * Damage with the remaining health fraction, or Death once health reaches zero, after which all
 * damage is ignored until Continue.
 */
using System;
using UnityEngine;

public class DamageDetection : MonoBehaviour 
{
    public delegate void EventContainer();
    public delegate void DamageEventContainer(float healthRate);
    //EVENTS--------------------------
    public event EventContainer CatchFire;
    public event EventContainer StopFire;
    public event EventContainer Death;

    public event DamageEventContainer Damage;
    //--------------------------------
    
    [SerializeField]
    protected float MaxHealth;

    /// <summary>
    /// Not clamped, so it can fall below zero on the killing hit.
    /// </summary>
    protected float _health;
    protected bool IsDeath;

    //FIRE----------------------------
    private bool _isOnFire;
    [SerializeField]
    private float _fireTime;
    private float _fireTimer;
    [SerializeField]
    private float _fireDps;
    //--------------------------------
    
    //COLLISION-----------------------
    [SerializeField]
    protected float CollisionDamageBorder;
    [SerializeField]
    protected float CollisionDamageSense;
    //--------------------------------
    
    //BOOM----------------------------
    [SerializeField]
    private float _boomBaseDamage;
    //--------------------------------

    //AWAKE---------------------------
    private void Awake()
    {
        _health = MaxHealth;
    }
    //--------------------------------

    //COLLIDER------------------------
    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (IsDeath) return;
        
        switch (coll.gameObject.tag)
        {
            case "Car":
                float vel = coll.relativeVelocity.magnitude;
                // Only speed above CollisionDamageBorder hurts: border 5, sense 2 and relative
                // speed 8 give (8 - 5) × 2 = 6 damage.
                if (vel <= CollisionDamageBorder) return;
                TakeDamage((vel - CollisionDamageBorder) * CollisionDamageSense);
                break;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        if (IsDeath) return;
        
        if (coll.CompareTag("Flame"))
        {
            FlamePartScript flame = coll.gameObject.GetComponent<FlamePartScript>();
            TakeDamage(flame.Power);
            // Each flame hit restarts the burn timer at the full _fireTime.
            OnCatchFire();
        }
        else if (coll.CompareTag("Fist"))
        {
            // A fist hit always costs 1.
            TakeDamage(1);
        }
        
        else if (coll.CompareTag("Bullet"))
        {
            BulletScript bullet = coll.gameObject.GetComponent<BulletScript>();
            TakeDamage(bullet.Power);
        }
        
        else if (coll.CompareTag("Boom"))
        {
            float distance = Vector2.Distance(transform.position,
                coll.transform.position);
            // Assumes every Boom trigger is a CircleCollider2D. Damage falls linearly from full at
            // the centre to zero at the edge and beyond: base 100, radius 4, distance 1 gives 75.
            float radius = (coll as CircleCollider2D).radius;
            float damage = _boomBaseDamage * Mathf.Max(0f, radius - distance) / radius;
            TakeDamage(damage);
        }
    }
    //--------------------------------

    //UPDATE--------------------------
    protected virtual void Update()
    {
        if (IsDeath) return;
        
        if (_isOnFire)
        {
            _fireTimer -= Time.deltaTime;

            if (_fireTimer <= 0)
            {
                _isOnFire = false;
                try
                {
                    StopFire();
                }
                catch (Exception)
                {
                    Debug.Log("StopFire event is empty.");
                }
                
            }
            else
            {
                // Damage each frame adds up to about _fireDps times _fireTime: 10 and 3 give
                // roughly 30 over one burn.
                TakeDamage(_fireDps * Time.deltaTime);
            }
        }
    }
    //--------------------------------

    //TAKE DAMAGE---------------------
    protected virtual void TakeDamage(float damage)
    {
        if (IsDeath) return;
        _health -= damage;
        
        CheckState();
    }
    
    protected virtual void OnCatchFire()
    {
        _isOnFire = true;
        _fireTimer = _fireTime;
        try
        {
            // CatchFire is raised on every flame hit, not only the first, so listeners check for
            // an existing effect.
            CatchFire();
        }
        catch (Exception)
        {
            Debug.Log("CatchFire event is empty.");
        }
    }
    //--------------------------------

    //ON CONTINUE---------------------
    public void Continue()
    {
        // Restores full health and lets damage through again; the player's OnContinue calls it.
        _health = MaxHealth;
        IsDeath = false;
        // A burn left from before death ends on the next frame, without more damage.
        _fireTimer = 0f;
    }
    //--------------------------------

    //FUNCTION CHECK STATE------------
    protected virtual void CheckState()
    {
        // Once IsDeath is set, TakeDamage returns early, so Death is raised once per life.
        if (_health <= 0)
        {
            IsDeath = true;
            
            try
            {
                // Invoking an event with no subscribers throws; the catch logs instead.
                Death();
            }
            catch (Exception)
            {
                Debug.Log("Death event is empty.");
            }
        }
        else
        {
            try
            {
                // The rate is current over maximum health: 25 of 100 gives 0.25.
                Damage(_health / MaxHealth);
            }
            catch (Exception)
            {
                Debug.Log("Damage event is empty.");
            }
        }
    }
    //--------------------------------
}
