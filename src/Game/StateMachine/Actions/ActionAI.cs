/*
 * Base for ScriptableObject AI actions, each doing its work through Act on the StateController it
 * is given.
 */
using UnityEngine;

public abstract class ActionAI : ScriptableObject
{
    public abstract void Act(StateController controller);
}
