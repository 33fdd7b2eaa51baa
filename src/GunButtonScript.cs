/*
 * A weapon button in the UI. Only the Fist button starts clickable; the others become clickable
 * when GameManagerScript reports a pickup of their weapon, and a click equips that weapon on the
 * player unless the game has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunButtonScript : MonoBehaviour 
{
    public enum Weapon
    {
        Fist,
        Gun,
        Shotgun,
        Riffle,
        Flamethrower
    }
    
    [SerializeField]
    private Weapon _weaponType;
    private Button _btn;

    //START---------------------------
    private void Start()
    {
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(OnClick);
        _btn.interactable = _weaponType == Weapon.Fist;
        
        GameManagerScript.Instance.WeaponPickup += OnWeaponPickup;
    }
    //--------------------------------

    //ON DESTROY----------------
    private void OnDestroy()
    {
        GameManagerScript.Instance.WeaponPickup -= OnWeaponPickup;
    }
    //--------------------------------

    //ON WEAPON PICKUP----------------
    private void OnWeaponPickup(Weapon weapon)
    {
        if (weapon != _weaponType) return;
        _btn.interactable = true;
    }
    //--------------------------------

    //ON CLICK------------------------
    private void OnClick()
    {
        if (GameMenu.IsEnd) return;
        
        if (_weaponType == Weapon.Fist)
        {
            CharacterManagerScript.Instance.SetGun();
        }
        else
        {
            // GunPrefabs has no Fist entry, so the index is the enum value minus one: Gun is 0 and
            // Flamethrower is 3.
            CharacterManagerScript.Instance.SetGun(LinkerScript.Instance.GunPrefabs[(int)_weaponType - 1]);
        }
    }
    //--------------------------------
}
