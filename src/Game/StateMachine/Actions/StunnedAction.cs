/*
 * Action asset that calls the enemy script's Stun every time it is run.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Actions/Stunned")]
public class StunnedAction : ActionAI
{
    public override void Act(StateController controller)
    {
        Stunned(controller);
    }

    private void Stunned(StateController controller)
    {
        controller.enemyScript.Stun();
    }
}
