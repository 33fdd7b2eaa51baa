/*
 * Holds scene references that other scripts reach through the static Instance: gun and effect
 * prefabs, the car button and its sprites, the spawners and the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkerScript : MonoBehaviour
{
    public static LinkerScript Instance;
    
    //SERIALIZE FIELDS----------------
    public Object[] GunPrefabs;

    public GameObject FireDamagePrefab;
    public GameObject BoomPrefab;
    public GameObject BloodPrefab;
    //--------------------------------
    
    //PUBLIC--------------------------
    public Camera MainCam;

    public GameObject CarButton;
    /// <summary>
    /// Index 0 is shown on foot and index 1 while driving.
    /// </summary>
    public Sprite[] CarButtonStates;

    public SpawnManager BotSpawner;
    public SpawnManager CarSpawner;

    public GameObject PolicemanBulletPrefab;
    //--------------------------------

    //AWAKE---------------------------
    private void Awake()
    {
        Instance = this;
        MainCam = Camera.main;
    }
    //--------------------------------
}
