/*
 * Action asset that steers the nav agent toward the chase target at the enemy's chase speed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/ChasePlayer")]
public class ChaseAction : ActionAI
{
    public override void Act(StateController controller)
    {
        Chase(controller);
    }

    private void Chase(StateController controller)
    {
        if (controller.navMeshAgent != null)
        {
            if (controller.chaseTarget != null)
            {
                // The destination is refreshed on every call, so the path follows a moving target.
                // Without an agent or a target, nothing happens.
                controller.navMeshAgent.speed = controller.ennemyData.chaseSpeed;
                controller.navMeshAgent.destination = controller.chaseTarget.position;
            }
        }
    }


}
