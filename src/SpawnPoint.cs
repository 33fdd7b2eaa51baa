/*
 * Spawns random prefabs from its manager at its own position on a jittered timer, and pauses while
 * the manager reports too many items. Subclasses set Manager before calling the base Initialize.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class SpawnPoint : MonoBehaviour
{
    protected SpawnManager Manager;

    private float _spawnTime;
    private float _spawnTimer;
    private float _timeDelta;

    protected bool IsStop;

    private void Start()
    {
        Initialize();
    }

    protected virtual void Initialize()
    {
        Manager.StopSpawn += OnStopSpawn;
        Manager.ResumeSpawn += OnResumeSpawn;

        _timeDelta = Manager.MaxSpawnTimeDeviation;
        _spawnTime = Manager.BaseSpawnTime;

        Spawn();
    }

    protected virtual void Update()
    {
        if (IsStop)
        {
            return;
        }

        _spawnTimer -= Time.deltaTime;
        if (_spawnTimer <= 0f)
        {
            Spawn();
        }
    }
    protected virtual void Spawn()
    {
        var prefabs = Manager.ItemPrefabs;
        var gb = Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
        gb.transform.position = transform.position;
        Manager.OnSpawned();

        ResetTimer();
    }

    /// <summary>
    /// Both handlers are removed here.
    /// </summary>
    protected virtual void OnDestroy()
    {
        Manager.StopSpawn -= OnStopSpawn;
        Manager.ResumeSpawn -= OnResumeSpawn;
    }

    private void OnStopSpawn()
    {
        IsStop = true;
        // Resetting the timer here gives a full interval after ResumeSpawn instead of an immediate
        // spawn.
        ResetTimer();
    }
    private void OnResumeSpawn()
    {
        IsStop = false;
    }

    private void ResetTimer()
    {
        // Adds or subtracts up to the deviation, so a base of 5 with a deviation of 2 gives 3 to 7
        // seconds. A deviation larger than the base can make the timer negative, which spawns on
        // the next frame.
        _spawnTimer = _spawnTime + Random.Range(0f, _timeDelta) * (Random.Range(0, 2) == 1 ? -1 : 1);
    }
}
