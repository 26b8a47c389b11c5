/*
 * Decision that reports death when health is zero or below. It calls the enemy script's Death on
 * every check that finds this.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/isDying")]
public class DyingDecision : Decision
{

    public override bool Decide(StateController controller)
    {
        if (controller.ennemyData.healthPoint <= 0)
        {
            controller.enemyScript.Death();
            return true;
        }
        else
        {
            return false;
        }
    }
}
