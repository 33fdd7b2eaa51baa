/*
 * A spawn point that uses the car spawner as its manager.
 */
using UnityEngine;

public class CarSpawnPoint : SpawnPoint
{
    protected override void Initialize()
    {
        Manager = LinkerScript.Instance.CarSpawner;
        base.Initialize();
    }
}
