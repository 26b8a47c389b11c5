/*
 * Melee enemy that implements IDamageable on top of Enemy: hits reduce EnemyData health, play
 * light or heavy damage animations, or stun it. While the Fighter is alive and not stunned, Update
 * faces the chase target and feeds the agent's speed to the animator. Attack triggers the attack
 * animation once the timer and range allow. EnableDamageCollider and DisableDamageCollider switch
 * the weapon's AttackerControler on and off. Death swaps the intact model for loose, fading pieces
 * and a falling weapon and ball, and Reset restores the intact model.
 */
using System;
using UnityEngine;

public class Fighter : Enemy, IDamageable
{
    [SerializeField]
    private GameObject Desactivate;

    [SerializeField]
    private GameObject Activate;

    [SerializeField]
    private GameObject[] Rb_Activation;

    [SerializeField]
    private GameObject WeaponToDestroy;

    [SerializeField]
    private GameObject Weapon;

    [SerializeField]
    private GameObject BallToDestroy;

    [SerializeField]
    private GameObject Ball;

    [Tooltip("Stun Feed Back")]
    [SerializeField]
    private GameObject stunFeedBack;

    [Tooltip("Death Requirement")]
    [SerializeField]
    private Shader FadingWithColor;
    [SerializeField]
    private Color EmissionColor;
    [SerializeField]
    private float EmissionWith;
    [SerializeField]
    private float EmissionPower;
    [SerializeField]
    private Texture FadeTexture;

    /// <summary>
    /// Start registers this in place of Enemy.AttackFeedBack, so the weapon is not switched off
    /// after a hit; a blocked hit plays the shield reflect animation.
    /// </summary>
    public void hitFeedBack(FightFeedBack.HitFeedBack _feedback)
    {
        if (_feedback.protector != null)
        {
            stateController.anim.SetTrigger("ShieldReflect");
        }
    }

    #region IDAMAGEABLE
    int IDamageable.HealthPoint { get { return enemydata.healthPoint; } }
    int IDamageable.HealthPointMax { get { return enemydata.maxHealthPoint; } }

    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        // Hits on a dead Fighter are ignored.
        if (isDead == false)
        {
            if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
            {
                istunned = true;
                // For STUN hits the damage value becomes the stun duration in seconds, and no
                // health is lost.
                stunDuration = _damageFeedBack.damage;
                Stun();
            }
            else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
            {
                // Hits above 15 also reset attackTimer, so a heavy hit delays the Fighter's next
                // attack by a full attackSpeed.
                if (_damageFeedBack.attacker.damage <= 15)
                {
                    stateController.anim.SetTrigger("LightDamage");
                }
                else
                {
                    attackTimer = 0;
                    stateController.anim.SetTrigger("HeavyDamage");
                }

                // Defense is subtracted and the result floored at zero, so weak hits never heal.
                // Example: damage 20 against defense 5 removes 15, and damage 3 removes 0.
                int dmg = _damageFeedBack.damage - enemydata.defense;
                enemydata.healthPoint -= (dmg > 0 ? dmg : 0);
            }
        }
    }
    #endregion IDAMAGABLE

    private void LateUpdate()
    {
        // SetActive is only called when the stun effect's state differs from the flag, not every
        // frame.
        if (istunned == true && stunFeedBack.activeSelf == false)
        {
            stunFeedBack.SetActive(true);
        }
        else if (istunned == false && stunFeedBack.activeSelf == true)
        {
            stunFeedBack.SetActive(false);
        }
    }

    //STATES METHODS
    #region STATES METHODS
    public override void Update()
    {
        base.Update();

        if (isDead == false && istunned == false)
        {
            if (stateController.chaseTarget != null)
            {
                Vector3 dir = stateController.chaseTarget.position;
                // The look point is raised 0.3 above the target's position.
                dir.y += 0.3f;
                transform.LookAt(dir);
            }

            if (stateController.navMeshAgent != null && stateController.anim != null)
            {
                //l'animation chois le bon idle et le bon run
                stateController.anim.SetFloat("speed", stateController.navMeshAgent.velocity.magnitude);
            }
        }
    }

    public override void Stun()
    {
        base.Stun();

        // Fires the stun trigger on every call, including the call that ends the stun.
        stateController.anim.SetTrigger("stun");
    }

    /// <summary>
    /// Active the collider of the weapon
    /// </summary>
    public void EnableDamageCollider()
    {
        // Enables both the weapon's collider and its AttackerControler, whose Update is what
        // applies hits.
        stateController.attackContrl.Collider.enabled = true;
        stateController.attackContrl.enabled = true;
    }

    /// <summary>
    /// Disable the collider of the weapon
    /// </summary>
    public void DisableDamageCollider()
    {
        // Disabling the AttackerControler also clears any pending target through its OnDisable.
        stateController.attackContrl.Collider.enabled = false;
        stateController.attackContrl.enabled = false;
    }

    public override void Attack()
    {
        if (isDead == false && istunned == false)
        { 
            base.Attack();
            // base.Attack grows attackTimer by deltaTime; once the timer exceeds attackSpeed and
            // the target is inside attackRange, the attack animation fires and the timer restarts.
            // chaseTarget must be set before this runs.
            if (attackTimer > stateController.ennemyData.attackSpeed)
            {
                transform.LookAt(stateController.chaseTarget);
                float DistanceToTarget = Vector3.Distance(stateController.chaseTarget.position, stateController.transform.position);
                if (DistanceToTarget < stateController.ennemyData.attackRange)
                {
                    stateController.anim.SetTrigger("attack");
                    attackTimer = 0;
                }
            }
        }

    }

    public override void Death()
    {
        base.Death();

        stateController.attackContrl.enabled = false;
        // The body collider is switched off so the dead Fighter no longer takes part in contacts.
        transform.GetComponent<Collider>().enabled = false;
        isDead = true;
        Desactivate.SetActive(false);
        BallToDestroy.SetActive(false);
        WeaponToDestroy.SetActive(false);

        Activate.SetActive(true);

        foreach (GameObject rb in Rb_Activation)
        {
            Rigidbody OwnRb = rb.GetComponent<Rigidbody>();
            // Each piece gets a random velocity of at most 6 units per second in any direction.
            OwnRb.velocity = UnityEngine.Random.insideUnitSphere * 6;
            foreach (Material mat in rb.GetComponent<MeshRenderer>().materials)
            {
                // Each material is switched to the fading shader and given the fade texture and
                // emission settings from the inspector.
                mat.shader = FadingWithColor;
                mat.SetTexture("_Alpha", FadeTexture);
                mat.SetColor("_ColorEmission", EmissionColor);
                mat.SetFloat("_Emission_Power", EmissionPower);
                mat.SetFloat("_EmissionWidth", EmissionWith);
            }
        }

        Weapon.SetActive(true);
        // The Rigidbody added here is removed again in Reset.
        Weapon.AddComponent<Rigidbody>();
        Weapon.GetComponent<MeshCollider>().enabled = true;
        foreach (Material mat in Weapon.GetComponent<MeshRenderer>().materials)
        {
            mat.shader = FadingWithColor;
            mat.SetTexture("_Alpha", FadeTexture);
            mat.SetColor("_ColorEmission", EmissionColor);
            mat.SetFloat("_Emission_Power", EmissionPower);
            mat.SetFloat("_EmissionWidth", EmissionWith);
        }

        Ball.SetActive(true);
        Ball.AddComponent<Rigidbody>();


        stunFeedBack.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
        if (stateController.attackContrl != null)
        {
            // Damage is copied from EnemyData again, and the weapon collider stays off until
            // EnableDamageCollider turns it on.
            stateController.attackContrl.damage = stateController.ennemyData.attack;
            stateController.attackContrl.Collider.enabled = false;
            stateController.attackContrl.SetFeedBackFunction(hitFeedBack);
        }
    }

    public override void Reset()
    {
        base.Reset();

        stateController.attackContrl.enabled = true;
        transform.GetComponent<Collider>().enabled = true;
        isDead = false;
        Desactivate.SetActive(true);
        BallToDestroy.SetActive(true);
        WeaponToDestroy.SetActive(true);

        Activate.SetActive(false);
        Weapon.SetActive(false);
        Ball.SetActive(false);

        Weapon.transform.localPosition = Vector3.zero;
        Ball.transform.localPosition = Vector3.zero;
        // Removes the Rigidbodies added in Death; Destroy takes effect at the end of the frame.
        Destroy(Weapon.GetComponent<Rigidbody>());
        Destroy(Ball.GetComponent<Rigidbody>());

        // The stun effect is shown again here, but LateUpdate hides it on the next frame because
        // base.Reset cleared the stunned flag.
        stunFeedBack.SetActive(true);

        // Clearing sight and chase target makes the restored Fighter start with no knowledge of
        // the player.
        stateController.view.isPlayerInSight = false;
        stateController.view.Player = null;
        stateController.chaseTarget = null;
    }
    #endregion STATES METHODS
}
