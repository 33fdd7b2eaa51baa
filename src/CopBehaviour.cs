/*
 * Turns a bot into a cop that chases and shoots the player. A chase starts when the player
 * attacks, or when any cop fires, while the player is within _chaseDistance. Update then ends the
 * chase beyond that distance, stands and shoots within _shootDistance, and goes back to running
 * when the player steps out of shooting range. Every shot is announced through GameManagerScript
 * so nearby cops join in. Fire interrupts the chase, and death removes the navigation components
 * and this script.
 */
using UnityEngine;

public class CopBehaviour : BotBehaviour
{
    //SERIALIZE FIELDS----------------
    [SerializeField]
    private float _shootDistance;
    [SerializeField]
    private float _chaseDistance;

    [SerializeField]
    private Transform _firePosition;
    [SerializeField]
    private float _shotDelay;
    [SerializeField]
    private float _bulletForce;
    //--------------------------------
    
    //PRIVATE-------------------------
    private float _shotTimer;

    private Transform _playerTrns;

    private bool _isChasing;
    private bool _isShooting;
    private bool _isDead;
    //--------------------------------

    //START---------------------------
    protected override void Start()
    {
        base.Start();
        // Taken in Start after the player's Awake has set Instance; every distance check below
        // uses it.
        _playerTrns = CharacterManagerScript.Instance.transform;
        CharacterManagerScript.Instance.Death += StopChasing;
        GameManagerScript.Instance.CopShot += OnCopShot;
    }
    //--------------------------------

    //ON DESTROY----------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
        CharacterManagerScript.Instance.Death -= StopChasing;
        GameManagerScript.Instance.CopShot -= OnCopShot;
    }
    //--------------------------------
    
    //ON CHARACTER ATTACK-------------
    protected override void OnCharacterAttack()
    {
        // Unlike other bots, a cop does not panic on an attack; it only starts chasing if the
        // player is close enough.
        if (_isChasing || _isDead) return;

        float distanceToPlayer = Vector2.Distance(_playerTrns.position,
            Trns.position);

        if (distanceToPlayer > _chaseDistance) return;
        
        StartChasing();
    }
    //--------------------------------

    //ON COP SHOT---------------------
    private void OnCopShot()
    {
        float distanceToPlayer = Vector2.Distance(_playerTrns.position,
            Trns.position);

        // Raised by every cop's PerformShot, including this cop's own, which is ignored because a
        // shooting cop is already chasing.
        if (distanceToPlayer <= _chaseDistance && !_isChasing)
        {
            StartChasing();
        }
    }
    //--------------------------------
    
    //START CHASING-------------------
    private void StartChasing()
    {
        _isChasing = true;
        _isShooting = false;
        Navigation.SetSpeed(MoveSpeed*2);
        // The target is the player's position at the moment the chase starts.
        Navigation.SetSpecialTarget(_playerTrns.position);
        Anim.ToRunAnim();

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.Police);
        }
    }
    //--------------------------------

    //STOP CHASING--------------------
    private void StopChasing()
    {
        if (_isDead) return;
        _isChasing = false;
        _isShooting = false;
        Navigation.SetSpeed(MoveSpeed);
        Navigation.ResumeNav();
        Anim.ToWalkAnim();
    }
    //--------------------------------
    
    //START SHOOTING------------------
    private void StartShooting()
    {
        _isShooting = true;
        // The first shot comes one full _shotDelay after shooting starts.
        _shotTimer = _shotDelay;
        Navigation.SetSpeed(0);
        (Anim as CopAnimation).ToShootState();
    }
    //--------------------------------
    
    //SHOOT---------------------------
    private void PerformShot()
    {
        GameManagerScript.Instance.OnCopShot();
        
        LookAtTarget(_playerTrns.position);
        
        (Anim as CopAnimation).PlayShotAnim();

        GameObject obj = Instantiate(LinkerScript.Instance.PolicemanBulletPrefab,
            _firePosition.position, Trns.rotation) as GameObject;
        // The impulse is along the bullet's local up, which LookAtTarget has just turned toward
        // the player.
        obj.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * _bulletForce, ForceMode2D.Impulse);

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundName.Shot);
        }
    }
    //--------------------------------

    //LOOK----------------------------
    private void LookAtTarget(Vector2 targetPos)
    {
        Vector2 targetVec = new Vector2(targetPos.x - Trns.position.x, 
            targetPos.y - Trns.position.y);
        float angle = (Mathf.Atan2(targetVec.x, targetVec.y)) * 180/Mathf.PI;
        Trns.eulerAngles = new Vector3(0, 0, -angle);
    }
    //--------------------------------
    
    //UPDATE--------------------------
    private void Update()
    {
        if (!_isChasing || _isDead) return;
        
        float distanceToPlayer = Vector2.Distance(Trns.position,
            _playerTrns.position);

        if (distanceToPlayer > _chaseDistance) 
        {
            StopChasing();
            return;
        }
        
        // With _shootDistance 3 and _chaseDistance 8: at 10 the chase stops, at 5 the cop runs,
        // and at 2 it stands and fires.
        if (distanceToPlayer <= _shootDistance && !_isShooting) 
        {
            StartShooting();
        }

        if (!_isShooting) return;
        
        if (distanceToPlayer > _shootDistance) 
        {
            // StartChasing clears _isShooting, so on the next frame the cop runs toward the player
            // again.
            StartChasing();
            return;
        }
        
        LookAtTarget(_playerTrns.position);
        _shotTimer -= Time.deltaTime;

        if (_shotTimer <= 0) 
        {
            PerformShot();
            // The timer is reset rather than carried over, so with _shotDelay 0.5 there is at
            // least half a second between shots.
            _shotTimer = _shotDelay;
        }
    }
    //--------------------------------

    //CATCH FIRE----------------------
    protected override void OnCatchFire()
    {
        if (_isDead) return;
        base.OnCatchFire();
        ToPanic();
        // Panic is set first, then StopChasing leaves the chase; OnStopFire resumes it.
        StopChasing();
    }
    //--------------------------------

    //STOP FIRE-----------------------
    protected override void OnStopFire()
    {
        if (_isDead) return;
        base.OnStopFire();
        ToPanic(false);
        // StartChasing checks no distance; if the player is beyond _chaseDistance, the next Update
        // ends the chase.
        StartChasing();
    }
    //--------------------------------

    //ON DEATH------------------------
    protected override void OnCharDeath()
    {
        base.OnCharDeath();
        _isChasing = false;
        _isShooting = false;
        _isDead = true;

        Destroy(GetComponent<BotMoving>());
        Destroy(GetComponent<PolyNavAgent>());
        // Destroying this component runs OnDestroy, which unsubscribes from the player and
        // GameManagerScript events.
        Destroy(this);
    }
    //--------------------------------
}
