/*
 * Once the base fire check passes, spawns a bullet at the fire point with the gun's rotation and
 * gives it one forward impulse.
 */
using UnityEngine;

public class BulletsThrowGunScript : GunBaseScript {

	public override bool Fire()
	{
		if(!base.Fire()){
			return false;
		}

		var bullet = Instantiate(BulletPrefab, FirePosition.position, Trns.rotation) as GameObject;

		bullet.GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * BulletForce, ForceMode2D.Impulse);
		return true;
	}
}
