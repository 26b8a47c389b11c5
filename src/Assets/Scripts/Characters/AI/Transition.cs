using UnityEngine;

/// <summary>
/// A Transition from State to State.
/// </summary>
[System.Serializable]
public class Transition
{
    /// <summary>
    /// The Decision to be made.
    /// </summary>
    public Decision decision;
    /// <summary>
    /// The True State that we will move to, should the decision be true.
    /// </summary>
    public State trueState;
    /// <summary>
    /// The False State that we will move to should the decision be false.
    /// </summary>
    public State falseState;
}
