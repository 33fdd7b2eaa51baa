/*
 * A car that drives the car spawner's waypoints in order, looping from the last waypoint back to
 * the first.
 */
using UnityEngine;

public class CarBotMoving : AiMovingBase
{
    protected override void SetSpawnManager()
    {
        _spawnManager = LinkerScript.Instance.CarSpawner;
    }

    protected override void OnDestinationReached()
    {
        NextWpIndex++;

        if (NextWpIndex >= Waypoints.Count)
        {
            NextWpIndex = 0;
        }
        else if (NextWpIndex < 0)
        {
            NextWpIndex = Waypoints.Count - 1;
        }

        GotoNextWp();
    }
}
