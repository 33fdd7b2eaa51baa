/*
 * Drives the character Animator by setting parameters. The Idle, Shoot and Run bools are kept
 * mutually exclusive, and the damage, death and continue triggers are sent from here. The gun type
 * is passed to the Animator as an integer.
 */
using UnityEngine;

public class CharAnimManager : MonoBehaviour {

	private Animator _anim;

	private GunType _currentGunType;

	public enum GunType {
		Fist,
		SmallGun,
		BigGun
	}

	private void Awake()
	{
		_anim = GetComponent<Animator>();
	}

	public void SetGunType(GunType type)
	{
		_currentGunType = type;
		// The enum ordinal is sent: Fist 0, SmallGun 1, BigGun 2. Reordering the enum changes
		// which animation plays.
		_anim.SetInteger("GunType", (int)_currentGunType);
	}

	public void ToIdleAnim()
	{
		_anim.SetBool("Idle", true);
		_anim.SetBool("Shoot", false);
		_anim.SetBool("Run", false);
	}

	public void ToShootAnim()
	{
		_anim.SetBool("Shoot", true);
		_anim.SetBool("Idle", false);
		_anim.SetBool("Run", false);
	}
	
	public void ToRunAnim()
	{
		_anim.SetBool("Run", true);
		_anim.SetBool("Shoot", false);
		_anim.SetBool("Idle", false);
	}

	public void PlayDamageAnim()
	{
		_anim.SetTrigger("TakeDamage");
	}

	public void PlayDeathAnim()
	{
		_anim.SetTrigger("Die");
		// A pending TakeDamage trigger is cleared so it cannot fire after the death animation.
		_anim.ResetTrigger("TakeDamage");
	}

	public void Continue()
	{
		_anim.ResetTrigger("Die");
		_anim.ResetTrigger("TakeDamage");
		_anim.SetTrigger("Continue");
		// Continue clears the pending triggers and returns the character to fists.
		SetGunType(GunType.Fist);
	}
}
