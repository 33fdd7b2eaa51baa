/*
 * A shotgun that, when the base gun allows firing, spawns three bullets in a fan around the gun's
 * facing.
 */
using UnityEngine;

public class ShotgunScript : GunBaseScript
{
    private const int BulletsInShot = 3;

    private const float DeltaAngle = 5f;

    public override bool Fire()
    {
        if (!base.Fire())
        {
            return false;
        }

        var currentAngle = -DeltaAngle;

        // The angles run -5, 0 and +5 degrees, and each one rotates the bullet's local upward
        // impulse.
        for (var i = 0; i < BulletsInShot; i++, currentAngle += DeltaAngle)
        {
            var bullet = Instantiate(BulletPrefab, FirePosition.position, Trns.rotation) as GameObject;

            bullet.GetComponent<Rigidbody2D>().AddRelativeForce(
                Quaternion.Euler(0f, 0f, currentAngle) * Vector2.up * BulletForce, ForceMode2D.Impulse);
        }

        return true;
    }
}
