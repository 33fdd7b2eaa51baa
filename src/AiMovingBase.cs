/*
 * Base class for agents that patrol waypoints with a PolyNavAgent. Start asks the subclass for a
 * spawn manager, borrows that manager's waypoint list and heads for the nearest waypoint. Choosing
 * the next waypoint is left to OnDestinationReached overrides. SetSpeed and ResumeNav let other
 * code halt and restart movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(PolyNavAgent))]
public class AiMovingBase : MonoBehaviour
{
    private PolyNavAgent _nav;
    private Transform _trns;
    protected SpawnManager _spawnManager;

    protected List<Transform> Waypoints;
    protected int NextWpIndex;

    protected virtual void Awake()
    {
        _nav = GetComponent<PolyNavAgent>();
        _trns = transform;
    }

    protected virtual void Start()
    {
        // SetSpawnManager must run first: the base version leaves _spawnManager unset,
        // SetWaypoints reads from it, and so subclasses override it.
        SetSpawnManager();
        SetWaypoints();

        FindFirstWp();
        GotoNextWp();
    }

    protected virtual void SetSpawnManager()
    {
    }

    protected virtual void SetWaypoints()
    {
        Waypoints = _spawnManager.Waypoints;
    }

    public virtual void SetSpeed(float speed)
    {
        _nav.maxSpeed = speed;
        if (speed <= 0f)
        {
            _nav.Stop();
        }
    }
    
    public void ResumeNav()
    {
        GotoNextWp();
    }

    protected virtual void FindFirstWp()
    {
        // Starting from 99999, the loop keeps the index of the closest waypoint, and with an empty
        // list NextWpIndex stays unchanged.
        var distance = 99999f;

        for (var i = 0; i < Waypoints.Count; i++)
        {
            var dist = Vector2.Distance(_trns.position, Waypoints[i].position);
            if (dist < distance)
            {
                distance = dist;
                NextWpIndex = i;
            }
        }
    }

    public virtual void SetSpecialTarget(Vector2 position)
    {
        _nav.SetDestination(position);
    }

    protected virtual void GotoNextWp()
    {
        if (!Waypoints.Any())
        {
            return;
        }

        _nav.SetDestination(Waypoints[NextWpIndex].position);
    }

    protected virtual void OnDestinationReached()
    {}

    protected virtual IEnumerator OnDestinationInvalid()
    {
        yield return new WaitForSeconds(2f);
        OnDestinationReached();
    }
}
