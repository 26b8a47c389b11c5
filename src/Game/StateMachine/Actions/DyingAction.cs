/*
 * Action asset for the dying state. Act forwards to Die, which changes nothing on the controller.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="AI/Actions/Dying")]
public class DyingAction : ActionAI
{
    public override void Act(StateController controller)
    {
        Die(controller);
    }

    private void Die(StateController controller)
    {

    }
}
