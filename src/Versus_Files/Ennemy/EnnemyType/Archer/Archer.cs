/*
 * Drives an archer enemy that lobs arrows at its chase target and breaks into loose physics pieces
 * when it dies. Update stores the target's position each frame, Attack turns toward the target and
 * fires the "attack" animation trigger once attackTimer passes attackSpeed, and ThrowArrow spawns
 * the arrow aimed at the stored position. IDamageable routes incoming hits into a stun or a health
 * loss. Death hides the intact model and shows fading debris, and Reset undoes each of those steps
 * so the same object can be reused.
 */
using UnityEngine;

public class Archer : Enemy, IDamageable
{
    #region SharedVariable

    [SerializeField] 
    private GameObject arrow;
    [SerializeField]
    private Transform ArrowStartPos;

    /// <summary>
    /// Keeps the last known target position: it is refreshed only while a chase target exists, so
    /// ThrowArrow still has a point to aim at after the target is lost.
    /// </summary>
    public Vector3 _TargetPos;

    //------------------DEATH-------------------
    [Tooltip("GameObject for death")]
    [SerializeField]
    GameObject Desactivate;
    [SerializeField]
    GameObject Activate;

    /// <summary>
    /// Each entry needs a Rigidbody and a MeshRenderer, because Death reads both from every
    /// element.
    /// </summary>
    [SerializeField]
    GameObject[] Rb_Activation;

    [SerializeField]
    GameObject WeaponToDestroy;
    [SerializeField]
    GameObject Weapon;

    [SerializeField]
    GameObject BallToDestroy;
    [SerializeField]
    GameObject Ball;

    [Tooltip("Stun Feed Back")]
    [SerializeField]
    GameObject stunFeedBack;

    //-------------Death Requirement---------------
    [Tooltip("Death Requirement")]
    [SerializeField]
    Shader FadingWithColor;
    /// <summary>
    /// The five death values below are written into the material properties "_Alpha",
    /// "_ColorEmission", "_Emission_Power" and "_EmissionWidth" of the FadingWithColor shader.
    /// </summary>
    [SerializeField]
    Color EmissionColor;
    [SerializeField]
    float EmissionWith;
    [SerializeField]
    float EmissionPower;
    [SerializeField]
    Texture FadeTexture;
    /// <summary>
    /// Found in Start as the first AudioSource on this object or its children.
    /// </summary>
    AudioSource AudioSource_Throw;
    #endregion
    /// <summary>
    /// Keeps the stun indicator in step with istunned, calling SetActive only when the two
    /// disagree, not on every frame.
    /// </summary>
    private void LateUpdate()
    {
        if(istunned && !stunFeedBack.activeSelf)
        {
            stunFeedBack.SetActive(true);
        }
        else if(!istunned && stunFeedBack.activeSelf)
        {
            stunFeedBack.SetActive(false);
        }
    }

    protected override void Start()
    {
        AudioSource_Throw = transform.GetComponentInChildren<AudioSource>();
        base.Start();
        // Set after base.Start, so this value replaces anything the base assigned to the timer.
        attackTimer = 0f;
    }
    public void ThrowArrow()
    {
        AudioSource_Throw.Play();
        Vector3 TargetPos = _TargetPos;
        // Aims 1.5 units above the stored position rather than at the target's origin.
        TargetPos.y += 1.5f;

        Vector3 velocity;
        // The arc is picked from the raw height gap, before the 1.5 raise: a target at y=5 with
        // the archer at y=1 gives a gap of 4, which is above 3, so maxArc is used.
        if (Mathf.Abs(_TargetPos.y - transform.position.y) > 3f)
        {
            velocity = MathLib.VelocityForArrow(ArrowStartPos.position, TargetPos, MathLib.maxArc);
        }
        else
        {
            velocity = MathLib.VelocityForArrow(ArrowStartPos.position, TargetPos, MathLib.archeryArc);
        }
        // A NaN in any component means no usable launch velocity came back, and then no arrow is
        // spawned for this throw.
        if (!float.IsNaN(velocity.x) && !float.IsNaN(velocity.y) && !float.IsNaN(velocity.z))
        { 
            // The arrow starts out facing along its launch velocity.
            GameObject proj = Instantiate(arrow, ArrowStartPos.position, Quaternion.LookRotation(velocity));

            proj.AddComponent<Arrow>();
            AttackerControler cntrl = proj.AddComponent<AttackerControler>();
            proj.GetComponent<Rigidbody>().velocity = velocity;
            // Arrow damage is the asset's attack value; defense is applied on the receiving side.
            cntrl.damage = stateController.ennemyData.attack;
            cntrl.checkTrigger = true;
            cntrl.checkCollision = true;
        }
    }
    public override void Stun()
    {
        base.Stun();
        stateController.anim.SetTrigger("stun");
    }
        /// <summary>
        /// Does nothing while dead or stunned. Once attackTimer exceeds attackSpeed, the archer
        /// turns toward the target and resets the timer whether or not the target is in range, so a
        /// target out of range still costs a full wait. For example, with attackSpeed 2, a timer of
        /// 2.1 turns the archer, fires the trigger only if the distance is under attackRange, and
        /// resets the timer to 0.
        /// </summary>
        public override void Attack()
    {
        if (!isDead && !istunned)
        {
            base.Attack();
            if (attackTimer > stateController.ennemyData.attackSpeed)
            {
                stateController.transform.LookAt(stateController.chaseTarget);
                float dist = Vector3.Distance(stateController.chaseTarget.position, stateController.transform.position);
                if (dist < stateController.ennemyData.attackRange)
                {
                    stateController.anim.SetTrigger("attack");
                }
                attackTimer = 0;
            }
        }

    }
    public override void Update()
    {
        base.Update();
        if (stateController.chaseTarget != null)
        {
            _TargetPos = stateController.chaseTarget.position;
        }
    }
    /// <summary>
    /// Disables the collider so no further hits land, swaps the intact parts for loose debris, and
    /// gives each debris piece a random velocity of at most 6 units per second, because
    /// insideUnitSphere has a length of at most 1.
    /// </summary>
    public override void Death()
    {
        base.Death();

        this.transform.GetComponent<Collider>().enabled = false;
        isDead = true;
        Desactivate.SetActive(false);
        BallToDestroy.SetActive(false);
        WeaponToDestroy.SetActive(false);

        Activate.SetActive(true);
        foreach (GameObject rb in Rb_Activation)
        {
            Rigidbody rb_temp = rb.GetComponent<Rigidbody>();
            rb_temp.velocity = Random.insideUnitSphere * 6f;

            // Reading .materials hands back this renderer's own material instances, so the shader
            // swap does not touch the shared assets.
            foreach (Material material in rb.GetComponent<MeshRenderer>().materials)
            {
                material.shader = FadingWithColor;
                material.SetTexture("_Alpha", FadeTexture);
                material.SetColor("_ColorEmission", EmissionColor);
                material.SetFloat("_Emission_Power", EmissionPower);
                material.SetFloat("_EmissionWidth", EmissionWith);
            }
        }

        Weapon.SetActive(true);

        foreach (Material material in Weapon.GetComponentInChildren<SkinnedMeshRenderer>().materials)
        {
            material.shader = FadingWithColor;
            material.SetTexture("_Alpha", FadeTexture);
            material.SetColor("_ColorEmission", EmissionColor);
            material.SetFloat("_Emission_Power", EmissionPower);
            material.SetFloat("_EmissionWidth", EmissionWith);
        }

        Ball.SetActive(true);
        // Adds a Rigidbody so the ball falls freely; Reset destroys it again.
        Ball.AddComponent<Rigidbody>();

        stunFeedBack.SetActive(false);
    }

    /// <summary>
    /// Health is read from enemydata, not from the ScriptableEnnemy asset in
    /// stateController.ennemyData.
    /// </summary>
    int IDamageable.HealthPoint
    {
        get
        {
            return enemydata.healthPoint;
        }
    }
    int IDamageable.HealthPointMax
    {
        get
        {
            return enemydata.maxHealthPoint;
        }
    }

    /// <summary>
    /// A STUN hit uses its damage value as the stun duration. A NORMAL hit of 15 or less plays the
    /// light reaction and anything above plays the heavy one, then removes damage minus defense,
    /// never less than zero: damage 20 against defense 8 removes 12 health, and damage 5 removes
    /// nothing. Any other damage type is ignored.
    /// </summary>
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        if(_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
        {
            attackTimer = 0f;
            istunned = true;
            stunDuration = _damageFeedBack.damage;
            Stun();
        }
    else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
        {
            attackTimer = 0f;
            if(_damageFeedBack.damage <= 15)
            {
                stateController.anim.SetTrigger("LightDamage");
            }
            else
            {
                stateController.anim.SetTrigger("HeavyDamage");
            }
            int damageDone = _damageFeedBack.damage - enemydata.defense;
            enemydata.healthPoint -= damageDone > 0 ? damageDone : 0;
        }
    }

    /// <summary>
    /// Mirrors Death step by step, then clears the sight and chase target so the reused archer does
    /// not resume an old chase. The stun indicator is switched on here, and LateUpdate switches it
    /// off on the next frame if the archer is not stunned.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        this.transform.GetComponent<Collider>().enabled = true;
        isDead = false;
        Desactivate.SetActive(true);
        BallToDestroy.SetActive(true);
        WeaponToDestroy.SetActive(true);

        Activate.SetActive(false);
        Weapon.SetActive(false);
        Ball.SetActive(false);
        // Debris that moved during death is put back at its parent's origin.
        Weapon.transform.localPosition = Vector3.zero;
        Ball.transform.localPosition = Vector3.zero;
        Destroy(Ball.GetComponent<Rigidbody>());

        stunFeedBack.SetActive(true);

        stateController.view.isPlayerInSight = false;
        stateController.view.Player = null;
        stateController.chaseTarget = null;
    }
    private void OnDrawGizmos()
    {
    }


}
