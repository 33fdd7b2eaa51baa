// Stand-in for the PolyNav plug-in's agent: there is no map, so every destination is valid and the
// agent walks straight to it at maxSpeed, then sends OnDestinationReached to its object.
using UnityEngine;

public class PolyNavAgent : MonoBehaviour
{
    public float maxSpeed = 3.5f;

    private Vector2? _destination;

    public bool SetDestination(Vector2 goal)
    {
        _destination = goal;
        return true;
    }

    /// <summary>
    /// Stands until the next SetDestination.
    /// </summary>
    public void Stop()
    {
        _destination = null;
    }

    private void Update()
    {
        if (maxSpeed <= 0f) _destination = null;
        if (_destination == null) return;

        Vector2 position = transform.position;
        var goal = _destination.Value;
        var step = maxSpeed * Time.deltaTime;
        if (Vector2.Distance(position, goal) > step)
        {
            transform.position = position + (goal - position).normalized * step;
            return;
        }

        transform.position = goal;
        _destination = null;
        Host.Send(gameObject, "OnDestinationReached");
    }
}
