/*
 * On entering its animator state, clears the "combo" parameter to 0, calls UnlockAttack and
 * UnlockShield on the fight controller, and turns off both player trails.
 */
using UnityEngine;

public class ResetAttackStateBehaviour : StateMachineBehaviour
{
    #region METHODS
    #region PRIVATES
    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        _animator.SetInteger("combo", 0);
        PlayerManager.Instance.FightControler.UnlockAttack();
        PlayerManager.Instance.FightControler.UnlockShield();
        PlayerManager.Instance.DesactiveTrail();
        PlayerManager.Instance.DesactiveChargedTrail();
    }
    #endregion
    #endregion
}
