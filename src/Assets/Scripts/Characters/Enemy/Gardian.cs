/*
 * Enemy that is damaged like the other types, but without a dead check. NORMAL hits play the
 * damage trigger and remove damage minus defense, never less than zero, and Death sets the
 * animator's dead flag.
 */
using UnityEngine;

public class Gardian : Enemy, IDamageable
{
    #region IDamageable
    int IDamageable.HealthPoint { get { return enemydata.healthPoint; } }
    int IDamageable.HealthPointMax { get { return enemydata.maxHealthPoint; } }
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
        {
            istunned = true;
            // STUN hits use the damage value as the stun duration in seconds.
            stunDuration = _damageFeedBack.damage;
            Stun();
        }
        else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
        {
            stateController.anim.SetTrigger("damage");

            int dmg = _damageFeedBack.damage - enemydata.defense;
            enemydata.healthPoint -= (dmg > 0 ? dmg : 0);

        }
    }
    #endregion IDAMAGABLE

    public void RaiseShield()
    {

    }

    public override void Death()
    {
        base.Death();
        stateController.anim.SetBool("dead", true);
    }

    public override void Update()
    {
        base.Update();
    }
}
