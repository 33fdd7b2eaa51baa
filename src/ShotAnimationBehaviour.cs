/*
 * Destroys the animated object when the animator leaves the state that holds this behaviour.
 */
using UnityEngine;

public class ShotAnimationBehaviour : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject);
    }
}
