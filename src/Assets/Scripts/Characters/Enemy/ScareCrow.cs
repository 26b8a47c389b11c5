/*
 * Enemy with no animation calls. STUN hits stun it, and NORMAL hits reduce EnemyData health by
 * damage minus defense, floored at zero. Once it is dead, Update fades its material by raising the
 * shader's _Fade value.
 */
using UnityEngine;

public class ScareCrow : Enemy, IDamageable
{
    #region IDamageable
    int IDamageable.HealthPoint { get { return enemydata.healthPoint; } }
    int IDamageable.HealthPointMax { get { return enemydata.maxHealthPoint; } }
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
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

    private Material mat;
    private float TimerDeath;

    protected override void Start()
    {
        base.Start();
        mat = GetComponent<MeshRenderer>().material;
    }
    public override void Update()
    {
        base.Update();

        if(isDead)
        {
            // At 0.33 per second, the fade value reaches 1 after about 3 seconds.
            TimerDeath += Time.deltaTime * 0.33f;
            mat.SetFloat("_Fade", TimerDeath);
        }
    }

    public override void Death()
    {
        base.Death();
    }

    public override void Reset()
    {
        base.Reset();
        // Reset can run before Start, so the material is fetched here if it is still missing.
        if (mat == null)
            mat = GetComponent<MeshRenderer>().material;

        mat.SetFloat("_Fade", 0.0f);
        TimerDeath = 0.0f;
    }
}
