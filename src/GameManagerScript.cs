/*
 * Scene-wide relay for two events: cops report shots through OnCopShot and pickups report weapons
 * through OnWeaponPickup, and each call is passed on to every subscriber. The static Instance is
 * set in Awake, so subscribers join in Start.
 */
using System;
using UnityEngine;

public class GameManagerScript : MonoBehaviour
{
    public delegate void EventContainer();
    public delegate void WeaponEventContainer(GunButtonScript.Weapon weapon);
    
    public static GameManagerScript Instance;
    
    //EVENTS--------------------------
    public event EventContainer CopShot;
    public event WeaponEventContainer WeaponPickup;
    //--------------------------------

    //AWAKE---------------------------
    private void Awake()
    {
        Instance = this;
    }
    //--------------------------------
    
    //CopShot-------------------------
    public void OnCopShot()
    {
        try
        {
            // With no subscribers the event is null and the call throws; the catch logs it as an
            // error.
            CopShot();
        }
        catch (Exception)
        {
            Debug.LogError("CopShot event is empty.");
        }
    }
    //--------------------------------
    
    //Weapon Pickup-------------------
    public void OnWeaponPickup(GunButtonScript.Weapon weapon)
    {
        try
        {
            WeaponPickup(weapon);
        }
        catch (Exception)
        {
            Debug.LogError("WeaponPickup event is empty.");
        }
    }
    //--------------------------------
}
