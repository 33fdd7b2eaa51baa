/*
 * Shared by the spawn points of one kind, it counts live items and raises StopSpawn when the count
 * reaches the maximum and ResumeSpawn when it drops back below. With a maximum of 3, the third
 * spawn stops spawning and one death resumes it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{
    public delegate void EventContainer();
    public event EventContainer StopSpawn;
    public event EventContainer ResumeSpawn;

    public GameObject[] ItemPrefabs;

    public List<Transform> Waypoints;

    public float BaseSpawnTime;
    public float MaxSpawnTimeDeviation;

    [SerializeField]
    private int _maxItemsCount;

    private int _currentItemsCount;

    public void OnDie()
    {
        _currentItemsCount--;
        if (_currentItemsCount < _maxItemsCount)
        {
            // With no subscribers the event is null and invoking it throws, which the catch logs.
            try
            {
                ResumeSpawn();
            }
            catch (Exception)
            {
                Debug.Log("ResumeSpawn event is empty.");
            }
        }
    }

    public void OnSpawned()
    {
        _currentItemsCount++;
        if (_currentItemsCount >= _maxItemsCount)
        {
            try
            {
                StopSpawn();
            }
            catch (Exception)
            {
                Debug.Log("StopSpawn event is empty.");
            }
        }
    }
}
