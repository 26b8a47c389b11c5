using UnityEngine;

/// <summary>
/// Base object on the basis of which all states are created in the project.
/// </summary>
[CreateAssetMenu(menuName = "AI/State")]
public class State : ScriptableObject
{

    public string actualState;

    /// <summary>
    /// The available transitions from any given state.
    /// </summary>
    public Transition[] transitions;
    /// <summary>
    /// The actions available to us during the State.
    /// </summary>
    public ActionAI[] actions;

    /// <summary>
    /// Function to update our state.
    /// </summary>
    /// <param name="controller">The state controller.</param>
    public void UpdateState(StateController controller)
    {
        // Actions run before transitions, so a state always acts at least once. A state picked
        // this frame starts acting on the next frame.
        DoActions(controller);
        CheckTransition(controller);
    }

    /// <summary>
    /// Check all the actions that our state can perform and do them one by one.
    /// </summary>
    /// <param name="controller">The state controller.</param>
    private void DoActions(StateController controller)
    {
        for (int i = 0; i < actions.Length; i++)
        {
            actions[i].Act(controller);
        }
    }

    /// <summary>
    /// Check all the transitions available to us, and move to the next state depending on the results of the desicion.
    /// </summary>
    /// <param name="controller">The state controller.</param>
    private void CheckTransition(StateController controller)
    {
        // Every transition is checked in order, and each one that fires calls TransitionToState.
        // When several fire, the last one wins.
        for (int i = 0; i < transitions.Length; i++)
        {
            bool isDecisionTrue = transitions[i].decision.Decide(controller);

            // A null falseState means a false decision leaves the current state in place.
            if (isDecisionTrue)
            {
                controller.TransitionToState(transitions[i].trueState);
            }
            else if (transitions[i].falseState != null)
            {
                controller.TransitionToState(transitions[i].falseState);
            }
        }
    }
}
