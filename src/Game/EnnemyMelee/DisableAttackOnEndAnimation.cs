/*
 * Animator state behaviour that turns off the Fighter's damage collider whenever the animator
 * leaves the state it is attached to.
 */
using UnityEngine;

public class DisableAttackOnEndAnimation : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
            animator.GetComponent<Fighter>().DisableDamageCollider();
    }
}
