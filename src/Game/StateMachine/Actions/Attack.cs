/*
 * Action asset that asks the controller's enemy script to attack every time it is run.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/Attack")]
public class Attack : ActionAI
{
    public override void Act(StateController controller)
    {
        attack(controller);
    }

    private void attack(StateController controller)
    {
        controller.enemyScript.Attack();
    }

}
