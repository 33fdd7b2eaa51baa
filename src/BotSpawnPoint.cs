/*
 * A spawn point that uses the bot spawner as its manager.
 */
using UnityEngine;

public class BotSpawnPoint : SpawnPoint
{
    protected override void Initialize()
    {
        Manager = LinkerScript.Instance.BotSpawner;
        base.Initialize();
    }
}
