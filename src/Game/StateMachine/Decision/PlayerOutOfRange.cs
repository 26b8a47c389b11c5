/*
 * Decision that returns true when the chase target is at least attackRange plus one unit away. It
 * also re-enables the nav agent if needed and resumes it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/OutOfRangePlayer")]
public class PlayerOutOfRange : Decision
{
    public override bool Decide(StateController controller)
    {
        if (controller.navMeshAgent != null)
        {
            float dist = Vector3.Distance(controller.chaseTarget.position, controller.transform.position);
            // The extra unit is a margin: with attackRange 2, this fires only at 3 units or more.
            if (dist >= controller.ennemyData.attackRange+1f)
            {
                if(!controller.navMeshAgent.enabled)
                {
                    controller.navMeshAgent.enabled = true;
                    // The agent and the Rigidbody switch together, so the agent drives the enemy
                    // again and forces no longer move the body.
                    controller.rb.isKinematic = true;
                }

                controller.navMeshAgent.isStopped = false;
                return true;
            }
        }
        return false;
    }

}
