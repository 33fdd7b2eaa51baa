/*
 * Adds a Shoot bool and a OneShot trigger for cops. Walking or running clears Shoot, and entering
 * the shoot state clears both movement bools, so at most one of Walk, Run and Shoot is true;
 * OneShot marks each single shot.
 */
using UnityEngine;

public class CopAnimation : AnimationManagerBase
{
    //TO WALK-------------------------
    public override void ToWalkAnim()
    {
        base.ToWalkAnim();
        Anim.SetBool("Shoot", false);
    }
    //--------------------------------

    //TO RUN--------------------------
    public override void ToRunAnim()
    {
        base.ToRunAnim();
        Anim.SetBool("Shoot", false);
    }
    //--------------------------------
    
    //TO SHOOT------------------------
    public void ToShootState()
    {
        Anim.SetBool("Run", false);
        Anim.SetBool("Walk", false);
        Anim.SetBool("Shoot", true);
    }
    //--------------------------------

    //PLAY SHOT-----------------------
    public void PlayShotAnim()
    {
        Anim.SetTrigger("OneShot");
    }
    //--------------------------------
}
