/*
 * Decision asset whose Decide always returns false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "AI/Decision/Wait3Sec")]
public class Wait3sec : Decision
{

    public override bool Decide(StateController controller)
    {
        return false;
    }
}
