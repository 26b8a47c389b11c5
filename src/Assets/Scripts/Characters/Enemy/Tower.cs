/*
 * Enemy that turns toward its chase target while attacking; any hit, stun or normal, resets its
 * attack timer before being applied.
 */
using UnityEngine;

public class Tower : Enemy, IDamageable
{
    #region IDamageable
    int IDamageable.HealthPoint { get { return enemydata.healthPoint; } }
    int IDamageable.HealthPointMax { get { return enemydata.maxHealthPoint; } }
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        // The reset happens before the damage type is checked, so stun hits and normal hits both
        // restart the timer.
        attackTimer = 0;
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
        {
            istunned = true;
            stunDuration = _damageFeedBack.damage;
            Stun();
        }
        else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
        {
            int dmg = _damageFeedBack.damage - enemydata.defense;
            enemydata.healthPoint -= (dmg > 0 ? dmg : 0);
        }
    }
    #endregion IDAMAGABLE

    public override void Update()
    {
        base.Update();
        
    }

    protected override void Start()
    {
        base.Start();
    }

    #region STATES METHODS

    public override void Attack()
    {
        base.Attack();
        Vector3 dir = stateController.chaseTarget.position - transform.position;
        // Zeroing the vertical part keeps the Tower upright, turning only around the vertical
        // axis; chaseTarget must be set.
        dir.y = 0;
        transform.forward = dir;
    }

    public override void Death()
    {
        base.Death();
    }

    public override void Stun()
    {
        base.Stun();
    }

    #endregion STATES METHODS
}
