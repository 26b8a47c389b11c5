/*
 * Drives a blob enemy that attacks by launching itself along a ballistic arc at its target. Attack
 * turns off the NavMeshAgent, makes the Rigidbody dynamic and sets its velocity. Update sees when
 * the body has almost stopped and hands movement back to the agent. A hit on the target knocks the
 * blob backward through AttackFeedBack. Death levels and sinks the body while parser runs its
 * dying effect, and Reset turns the colliders back on for reuse.
 */
using UnityEngine;
using UnityEngine.AI;

public class Blop : Enemy, IDamageable
{
    /// <summary>
    /// True from a launch in Attack until Update finds the body's speed below 0.1.
    /// </summary>
    bool isAttacking = false;
    bool justHit = false;

    /// <summary>
    /// Set in Death to the position at death; Update then overwrites its y for the sinking motion.
    /// </summary>
    Vector3 oldPos;
    [SerializeField]
    SquishyShaderParsing parser;

    [SerializeField]
    GameObject stunFeedBack;

    SphereCollider col; 
    /// <summary>
    /// The Lerp fraction for the death sink, advanced in Update.
    /// </summary>
    float TimerDeath = 0.0f;

    AudioSource audio_blop;
    public AudioClip audioclip_blop;
    public AudioClip audioclip_blopDeath;

    /// <summary>
    /// While alive and the agent exists, it faces the target unless stunned and checks whether a
    /// hop has ended. After death it lowers the body into the ground instead.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (!isDead && stateController.navMeshAgent != null)
        {
            if (stateController.chaseTarget != null && !isDead && !istunned)
            {

                Vector3 targetpos = stateController.chaseTarget.position;
                transform.LookAt(targetpos);
            }

            //Dirty fix for Blop Weird movement
            if (isAttacking)
            {
                // A speed under 0.1 counts as having landed. The agent is re-enabled before
                // SetDestination, because a disabled NavMeshAgent cannot take a destination.
                if (stateController.rb.velocity.magnitude < 0.1f)
                {
                       parser.ShouldDisp(true);
                        isAttacking = false;
                        stateController.navMeshAgent.enabled = true;

                        if (stateController.chaseTarget != null)
                        {
                            stateController.navMeshAgent.SetDestination(stateController.chaseTarget.position);
                        }

                        stateController.rb.velocity = Vector3.zero;

                        // Kinematic again, so physics stops moving the body and the agent drives
                        // it; the collider center goes back to 0.5 from the 0.4 set in Attack.
                        stateController.rb.isKinematic = true;

                        col.center = new Vector3(0, 0.5f, 0);

                        justHit = false;
                }
            }
        }
        else if(isDead == true)
        {
            // At 0.33 per second the fraction reaches 1 after about 3 seconds, and Lerp clamps it
            // there, leaving y at -0.7. For example, after 1.5 s the fraction is about 0.5 and y
            // is about -0.45. The x and z of the death position are kept.
            TimerDeath += Time.deltaTime * 0.33f;
            oldPos.y = -0.2f;
            Vector3 _final = oldPos;
            _final.y = -0.7f;

            transform.position = Vector3.Lerp(oldPos, _final , TimerDeath);
        }
    }
    private void LateUpdate()
    {
        if (istunned && !stunFeedBack.activeSelf)
        {
            stunFeedBack.SetActive(true);
        }
        else if (!istunned && stunFeedBack.activeSelf)
        {
            stunFeedBack.SetActive(false);
        }
    }
    public void damageTaken(FightFeedBack.DamageFeedBack _feedback)
    {
    }

    /// <summary>
    /// After a hit, the blob is thrown away from the target with a speed four times their distance:
    /// a target 2 units away gives 8 units per second backward.
    /// </summary>
    protected override void AttackFeedBack(FightFeedBack.HitFeedBack _hit)
    {
        base.AttackFeedBack(_hit);

        if(stateController.chaseTarget != null)
        {
            stateController.rb.velocity = (stateController.chaseTarget.transform.position - transform.position) * -4.0f;
        }
    }
   public void EnableDamageCollider()
    {
        stateController.attackContrl.enabled = true;
    }

    public void DisableDamageCollider()
    {
        stateController.attackContrl.enabled = false;
    }
    /// <summary>
    /// Stops the agent on every call if it is enabled. When the timer passes attackSpeed, it
    /// launches the hop, which needs a non-null chaseTarget.
    /// </summary>
    public override void Attack()
    {
        base.Attack();

        if(stateController.navMeshAgent.enabled == true)
            stateController.navMeshAgent.isStopped = true;


        if (attackTimer > stateController.ennemyData.attackSpeed)
        {
            isAttacking = true;
            // The collider center is lowered to 0.4 for the hop; Update puts it back to 0.5 on
            // landing.
            col.center = new Vector3(0, 0.4f, 0);

            // The body becomes dynamic and the agent is disabled, so the agent does not override
            // the physics velocity.
            stateController.rb.isKinematic = false;
            stateController.navMeshAgent.enabled = false;

            Vector3 dest =   MathLib.VelocityForArrow(transform.position, stateController.chaseTarget.position, MathLib.archeryArc);
           
            // When the arc solver returns NaN, the blob gets a fixed world-space push of 2 units
            // per second along negative z instead.
            if (!float.IsNaN(dest.x) && !float.IsNaN(dest.y) && !float.IsNaN(dest.z))
                stateController.rb.velocity = dest ;
            else
                stateController.rb.velocity = new Vector3(0f, 0f, -2f);


            EnableDamageCollider();

            // Continuous detection keeps the fast-moving body from passing through colliders
            // during the hop.
            stateController.rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
            parser.ShouldDisp(false);
            attackTimer = 0;
        }
    }

   /// <summary>
   /// The Rigidbody and damage values are set after base.Start. The attack collider stays off until
   /// a hop begins. col stays null unless the Collider found on this object is a SphereCollider.
   /// </summary>
   protected override void Start()
    {
        base.Start();
         stateController.rb = GetComponent<Rigidbody>();
        audio_blop = GetComponent<AudioSource>();

        stateController.attackContrl.damage  = stateController.ennemyData.attack;
        stateController.attackContrl.enabled = false;

        col = GetComponent<Collider>() as SphereCollider;
    }
    /// <summary>
    /// Zeroes the x and z parts of the rotation so the body is set upright before it sinks. All
    /// attack and body colliders are turned off, and oldPos is captured before base.Death.
    /// </summary>
    public override void Death()
    {
        audio_blop.clip = audioclip_blopDeath;
        audio_blop.Play();
        Quaternion rot = this.stateController.transform.rotation;
        rot.x = rot.z = 0;

        this.stateController.transform.rotation = transform.rotation =rot;

        var attCol = stateController.attackContrl.GetComponent<Collider>();
        stateController.attackContrl.enabled = false;
        attCol.enabled = false;
        stateController.GetComponent<Collider>().enabled = false;
        oldPos = transform.position;
        base.Death();

        stunFeedBack.SetActive(false);

        // The dying effect is started with 3f, the same span the sink in Update takes.
        StartCoroutine(parser.Dying(3f));
    }
    public override void Stun()
    {
        base.Stun();
    }

    //IMPLEMENTED
    int IDamageable.HealthPoint
    {
        get
        {
            return (enemydata.healthPoint);
        }
    }
    int IDamageable.HealthPointMax
    {
        get
        {
            return (enemydata.maxHealthPoint);
        }
    }

    /// <summary>
    /// Every hit resets the attack timer and plays the hit sound. A STUN hit uses its damage value
    /// as the stun duration. A NORMAL hit removes damage minus defense, never less than zero.
    /// </summary>
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        attackTimer = 0f;
        audio_blop.clip = audioclip_blop;
        audio_blop.Play();
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
        {
            istunned = true;
            stunDuration = _damageFeedBack.damage;
            Stun();
            parser.UnderAttack();
        }
        else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
        {
            parser.UnderAttack();
            int damageDone = _damageFeedBack.damage - enemydata.defense;
            enemydata.healthPoint -= damageDone > 0 ? damageDone : 0;
        }
    }

    public void setCenterOfCollider(Vector3 _center)
    {
        col.center = _center;
    }

    /// <summary>
    /// Turns the body and attack colliders back on, restarts the sink timer, and clears the sight
    /// and chase target.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        var attCol = stateController.attackContrl.GetComponent<Collider>();
        stateController.attackContrl.enabled = true;
        attCol.enabled = true;
        stateController.GetComponent<Collider>().enabled = true;

        stunFeedBack.SetActive(true);
        TimerDeath = 0.0f;
        stateController.view.isPlayerInSight= false;
        stateController.view.Player = null;
        stateController.chaseTarget = null;

    }
}
