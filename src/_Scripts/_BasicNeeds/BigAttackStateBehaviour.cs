/*
 * On entering its animator state, calls SetAttackDamage(true) on the player's fight controller;
 * AttackStateBehaviour passes false to the same call.
 */
using UnityEngine;

public class BigAttackStateBehaviour : StateMachineBehaviour
{
    #region METHODS
    #region PRIVATES
    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        PlayerManager.Instance.FightControler.SetAttackDamage(true);
    }
    #endregion
    #endregion
}
