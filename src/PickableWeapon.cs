/*
 * A weapon pickup. When a Character-tagged collider enters its trigger, it shows a video ad if one
 * is available, reports WeaponType to GameManagerScript and destroys itself.
 */
using UnityEngine;

public class PickableWeapon : MonoBehaviour
{
    public GunButtonScript.Weapon WeaponType;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!coll.CompareTag("Character"))
        {
            return;
        }

        PickUp();
    }

    private void PickUp()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowVideo();
        }

        GameManagerScript.Instance.OnWeaponPickup(WeaponType);
        Destroy(gameObject);
    }
}
