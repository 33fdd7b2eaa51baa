/*
 * A bot that walks the bot spawner's waypoints in a loop, picking at random in Start whether to
 * step forward or backward through the list.
 */
using UnityEngine;

public class BotMoving : AiMovingBase
{
    public enum MovingDirectionType
    {
        Forward,
        Backward
    }

    private MovingDirectionType _movDirection;
    
    protected override void Start()
    {
        base.Start();

        _movDirection = (MovingDirectionType)Random.Range(0, 2);
    }

    protected override void SetSpawnManager()
    {
        _spawnManager = LinkerScript.Instance.BotSpawner;
    }
    
    protected override void OnDestinationReached()
    {
        switch (_movDirection)
        {
            case MovingDirectionType.Forward:
                NextWpIndex++;
                break;

            case MovingDirectionType.Backward:
                NextWpIndex--;
                break;

            default:
                break;
        }

        // Both ends wrap around: with 4 waypoints, forward from 3 goes to 0 and backward from 0
        // goes to 3.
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
