/*
 * Decision that returns true, and resumes the nav agent, when the enemy is farther than
 * rangeUntilPatrol in a straight line from its spawn position.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/FarFromPos")]
public class FarFromPos : Decision
{

    public override bool Decide(StateController controller)
    {
        float dist = Vector3.Distance(controller.transform.position, controller.ennemyData.initPos);
        // With a range of 20, an enemy exactly 20 units away still gets false, and one 20.1 units
        // away gets true.
        if (dist > controller.ennemyData.rangeUntilPatrol)
        {
            if (controller.navMeshAgent != null)
            {
                controller.navMeshAgent.isStopped = false;
            }
            
            return true;
        }
        return false;

    }
}
