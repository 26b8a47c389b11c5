/*
 * Animator state hook for one combo step. On entering, it calls SetAttackDamage(false) on the
 * player's fight controller and writes this state's comboIndex into the animator's "combo"
 * integer. On exit, it calls DisableDamageCollider.
 */
using UnityEngine;

public class AttackStateBehaviour : StateMachineBehaviour
{
    #region VARIABLES
    /// <summary>
    /// Set per state in the animator asset; ResetAttackStateBehaviour writes 0 back into the same
    /// "combo" parameter.
    /// </summary>
    [SerializeField] int comboIndex = 0;
    #endregion

    #region METHODS
    #region PRIVATES
    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        PlayerManager.Instance.FightControler.SetAttackDamage(false);
        _animator.SetInteger("combo", comboIndex);
    }

    override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        PlayerManager.Instance.FightControler.DisableDamageCollider();
    }
    #endregion
    #endregion
}
