/*
 * Decision that returns false while the enemy's view sees the player, refreshing the chase target
 * and chase speed. In every other case, including when there is no nav agent, it returns true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/PlayerOutOfSight")]
public class PlayerOutOfSight : Decision
{
    public override bool Decide(StateController controller)
    {
        if (controller.view.isPlayerInSight && controller.navMeshAgent != null)
        {
            controller.chaseTarget = controller.view.Player;
            controller.navMeshAgent.speed = controller.ennemyData.chaseSpeed;
            return false;
        }

        return true;

    }
}
