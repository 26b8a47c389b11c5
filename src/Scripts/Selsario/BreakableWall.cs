/*
 * Wall that receives damage through IDamageable but reports no health. Only a SPECIAL attacker
 * affects it: every Rigidbody on the wall or its children is made non-kinematic, so physics takes
 * over. Other damage types are ignored.
 */
using UnityEngine;
using FightFeedBack;

public class BreakableWall : MonoBehaviour, IDamageable
{
    #region IDamageable

    //Properties
    int IDamageable.HealthPoint => 0;
    int IDamageable.HealthPointMax => 0;

    //Methods
    void IDamageable.TakeDammage(DamageFeedBack _damageFeedBack)
    {
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.SPECIAL)
        {
            foreach(Rigidbody rig in gameObject.GetComponentsInChildren<Rigidbody>())
            {
                rig.isKinematic = false;
            }
        }
    }

    #endregion
}
