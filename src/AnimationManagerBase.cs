/*
 * Drives the Animator on the same object through named parameters: Walk and Run are bools kept so
 * that only one of them is true, while Damage and Death are one-shot triggers. Subclasses override
 * the virtual methods to add parameters of their own.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimationManagerBase : MonoBehaviour 
{
    protected Animator Anim;

    //AWAKE---------------------------
    private void Awake()
    {
        // Awake caches the Animator, so none of these methods can be used before it runs.
        Anim = GetComponent<Animator>();
    }
    //--------------------------------

    //TO WALK-------------------------
    public virtual void ToWalkAnim()
    {
        Anim.SetBool("Walk", true);
        Anim.SetBool("Run", false);
    }
    //--------------------------------

    //TO RUN--------------------------
    public virtual void ToRunAnim()
    {
        Anim.SetBool("Run", true);
        Anim.SetBool("Walk", false);
    }
    //--------------------------------

    //PLAY DAMAGE ANIM----------------
    public virtual void PlayDamageAnim()
    {
        Anim.SetTrigger("Damage");
    }
    //--------------------------------

    //PLAY DEATH ANIM-----------------
    public virtual void PlayDeathAnim()
    {
        Anim.SetTrigger("Death");
    }
    //--------------------------------
}
