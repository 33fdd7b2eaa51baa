using UnityEngine;

public class CarDamageDetection : DamageDetection {
	
	[SerializeField] private float _minDamagePerHit;  // minimal damage (independent from velocity)

	protected override void OnCollisionEnter2D(Collision2D coll)
	{
		base.OnCollisionEnter2D(coll);

		string tag = coll.gameObject.tag;

		// Base collision handling has already run. Bullets and car-to-car hits add no speed damage
		// here.
		if(IsDeath || tag == "Bullet" || tag == "Car"){ // ignore bullets and dead chars
			return;
		}

		var velocity = coll.relativeVelocity.magnitude;

		// e.g. border 5, sense 2, minimum 10 and speed 8 give 10+3*2=16.
		if(velocity > CollisionDamageBorder){  // correcting damage value by velocity
            TakeDamage(_minDamagePerHit + (velocity - CollisionDamageBorder)*CollisionDamageSense);
		}
	}

}
