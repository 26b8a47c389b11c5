/*
 * Decision that returns true when the view sees the player and a nav agent exists. It stores the
 * player as the chase target and sets the agent to chase speed. A missing view simply gives false.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="AI/Decision/PlayerSpotted")]
public class PlayerSpotted : Decision
{

    public override bool Decide(StateController controller)
    {
        if (controller.view != null)
        {
            if (controller.view.isPlayerInSight && controller.navMeshAgent != null)
            {
                controller.chaseTarget = controller.view.Player;
                controller.navMeshAgent.speed = controller.ennemyData.chaseSpeed;
                return true;
            }
        }
        return false;
    }
}
