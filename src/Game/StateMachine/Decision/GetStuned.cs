/*
 * Decision that returns true while the enemy script reports being stunned.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/GetStuned")]
public class GetStuned : Decision
{
    public override bool Decide(StateController controller)
    {
        if (controller.enemyScript.istunned)
        {
            return true;
        }
        return false;
    }


}
