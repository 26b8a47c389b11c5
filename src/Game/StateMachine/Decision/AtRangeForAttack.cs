/*
 * Decision that halts the nav agent and returns true once the agent's remaining path distance
 * falls below the enemy's attack range.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/AtRangeForAttack")]
public class AtRangeForAttack : Decision
{
    public override bool Decide(StateController controller)
    {
        if (controller.navMeshAgent != null)
        {
            // remainingDistance is measured along the path to the agent's current destination, not
            // in a straight line.
            if (controller.navMeshAgent.remainingDistance < controller.ennemyData.attackRange)
            {
                controller.navMeshAgent.isStopped = true;
                return true;
            }
        }
        return false;
    }
}
