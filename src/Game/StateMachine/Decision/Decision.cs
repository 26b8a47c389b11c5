/*
 * Base for ScriptableObject AI decisions that test a StateController and report whether a
 * condition holds.
 */
using UnityEngine;

public abstract class Decision : ScriptableObject
{
    public abstract bool Decide(StateController controller);
}
