/*
 * Gives a wandering bot its reactions: panic, burning, damage and death. DamageDetection events on
 * the same object feed the handlers subscribed in Awake, and the player's Attack event, joined in
 * Start, makes visible bots panic. Panic doubles the navigation speed and switches to the run
 * animation until the bot leaves the screen while not burning. Death sets a flag that blocks
 * further panic changes, tells the bot spawner, and turns the body into a kinematic object with
 * its collider off.
 */
using UnityEngine;

[RequireComponent(typeof(AnimationManagerBase))]
[RequireComponent(typeof(DamageDetection))]
public class BotBehaviour : MonoBehaviour
{
    //SERIALIZE FIELDS----------------
    [SerializeField]
    protected float MoveSpeed;
    
    [SerializeField]
    private SoundManager.SoundName _dmgSound;
    //--------------------------------
    
    //PRIVATE-------------------------
    private GameObject _fireDamageAnim;
    protected bool IsPanic;
    private bool _isDeath;
    //--------------------------------

    protected Transform Trns;
    protected Rigidbody2D Rig;
    protected AiMovingBase Navigation;
    private DamageDetection _dmg;
    protected AnimationManagerBase Anim;
    private SpriteRenderer _rend;
    protected Collider2D Coll;

    //AWAKE---------------------------
    private void Awake()
    {
        Navigation = GetComponent<AiMovingBase>();
        _dmg = GetComponent<DamageDetection>();
        Anim = GetComponent<AnimationManagerBase>();
        Trns = transform;
        Rig = GetComponent<Rigidbody2D>();
        _rend = GetComponent<SpriteRenderer>();
        Coll = GetComponent<Collider2D>();

        // Subscribed in Awake and removed in OnDestroy, so the handlers stop when this component
        // goes.
        _dmg.CatchFire += OnCatchFire;
        _dmg.StopFire += OnStopFire;
        _dmg.Damage += OnDamage;
        _dmg.Death += OnCharDeath;
    }
    //--------------------------------

    //START---------------------------
    protected virtual void Start()
    {
        Navigation.SetSpeed(MoveSpeed);
        // Joined in Start rather than Awake, so the player's Awake has already set
        // CharacterManagerScript.Instance.
        CharacterManagerScript.Instance.Attack += OnCharacterAttack;
    }
    //--------------------------------

    //ON DESTROY----------------------
    protected virtual void OnDestroy()
    {
        _dmg.CatchFire -= OnCatchFire;
        _dmg.StopFire -= OnStopFire;
        _dmg.Damage -= OnDamage;
        _dmg.Death -= OnCharDeath;
        
        CharacterManagerScript.Instance.Attack -= OnCharacterAttack;
    }
    //--------------------------------
    
    //ON INVISIBLE--------------------
    protected virtual void OnBecameInvisible()
    {
        if (_isDeath) return;
        
        // A bot that goes off-screen calms down unless a fire effect is still attached, so a
        // burning bot keeps running.
        if (IsPanic && !_fireDamageAnim)
        {
            ToPanic(false);
        }
    }
    //--------------------------------

    //ON CHARACTER ATTACK-------------
    protected virtual void OnCharacterAttack()
    {
        // Only bots the camera can see react, and a bot that is already panicking is left as it
        // is.
        if (IsPanic || !_rend.isVisible) return;

        ToPanic();
    }
    //--------------------------------

    //TO PANIC------------------------
    protected virtual void ToPanic(bool panic=true)
    {
        if (_isDeath) return;
        
        IsPanic = panic;
        
        if (IsPanic)
        {
            // With MoveSpeed 2, panic runs at 4 and calming down returns to 2.
            Navigation.SetSpeed(MoveSpeed * 2);
            Anim.ToRunAnim();
        }
        else
        {
            Navigation.SetSpeed(MoveSpeed);
            Anim.ToWalkAnim();
        }
    }
    //--------------------------------

    //ON CATCH FIRE-------------------
    protected virtual void OnCatchFire()
    {
        if (_fireDamageAnim) return;
        _fireDamageAnim = Instantiate(LinkerScript.Instance.FireDamagePrefab);
        // Passing false keeps the prefab's local position and rotation, so the effect sits
        // relative to the bot.
        _fireDamageAnim.transform.SetParent(Trns, false);
    }
    //--------------------------------

    //STOP FIRE-----------------------
    protected virtual void OnStopFire()
    {
        if (_fireDamageAnim) Destroy(_fireDamageAnim);
    }
    //--------------------------------

    //ON DAMAGE-----------------------
    protected virtual void OnDamage(float healthRate)
    {
        Anim.PlayDamageAnim();

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(_dmgSound);
        }
    }
    //--------------------------------

    //ON BOT DEATH--------------------
    protected virtual void OnCharDeath()
    {
        _isDeath = true;
        LinkerScript.Instance.BotSpawner.OnDie();

        // Layer 0 is Unity's Default layer, so the dead body leaves its own layer.
        gameObject.layer = 0;
        
        Anim.PlayDeathAnim();
        Navigation.SetSpeed(0);
        Rig.isKinematic = true;

        Coll.enabled = false;

        if (_fireDamageAnim)
        {
            // The flames outlive the death by three seconds before they are destroyed.
            Destroy(_fireDamageAnim, 3);
        }
    }
    //--------------------------------
}
