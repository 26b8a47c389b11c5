/*
 * Decision that returns true once the enemy script no longer reports being stunned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/EndOfStun")]
public class EndOfStun : Decision
{
    public override bool Decide(StateController controller)
    {
        if (!controller.enemyScript.istunned)
        {
            return true;
        }
        return false;
    }


}
