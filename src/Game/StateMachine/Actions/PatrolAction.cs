/*
 * Action asset that walks the enemy around its waypoint list in a loop. If the list is empty, it
 * sends the enemy back to its spawn position.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/Patrol")]
public class PatrolAction : ActionAI
{
    public override void Act(StateController controller)
    {
        Patrol(controller);
    }

    private void Patrol(StateController controller)
    {
        if(controller.navMeshAgent != null && controller.wayPointList.Count > 0)
        {
            controller.navMeshAgent.destination = controller.wayPointList[controller.indexNextWayPoint];
            // pathPending is checked because remainingDistance is not valid until the agent has
            // finished computing the path.
            if (controller.navMeshAgent.remainingDistance <= controller.navMeshAgent.stoppingDistance && !controller.navMeshAgent.pathPending)
            {
                // The increment happens before the modulo: with 3 waypoints, index 2 becomes 3 and
                // wraps to 0.
                controller.indexNextWayPoint = ++controller.indexNextWayPoint % controller.wayPointList.Count;
            }
        }else if(controller.navMeshAgent != null)
        {
            controller.navMeshAgent.SetDestination(controller.ennemyData.initPos);
        }

    }

}
