/*
 * Calls LockAttack on the player's fight controller whenever its animator state is entered;
 * ResetAttackStateBehaviour calls UnlockAttack.
 */
using UnityEngine;

public class LockAttackStateBehaviour : StateMachineBehaviour
{
    #region METHODS
    #region PRIVATES
    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        PlayerManager.Instance.FightControler.LockAttack();
    }
    #endregion
    #endregion
}
