/*
 * Runs a boss that waits with its position frozen, winds up as its attack timer nears attackSpeed,
 * then charges in a straight line using its Rigidbody. A charge ends after 2 seconds, when its
 * speed drops below 8, on a stun, or when it strikes a Player-layer protector. After that the boss
 * walks through its NavMeshAgent to the waypoint farthest from it, and Update re-arms the attack
 * when it arrives. Material properties show its state: eye emission color, "_Fissure_Power" from
 * remaining health, and "_Fade" after death. Hitting an "IgnoreCamera"-layer collider while
 * charging stuns it for 2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class EarthBoss : Enemy, IDamageable
{
    /// <summary>
    /// Eye emission colors for the idle, aggro and wind-up states.
    /// </summary>
    [SerializeField]
    Color eyesNeutral;
    [SerializeField]
    Color eyesAggro;
    [SerializeField]
    Color eyesCharge;

    [SerializeField]
    Material matBoss;

    [SerializeField]
    Animator BossAnim;

    [SerializeField]
    Transform JointMouth;

    /// <summary>
    /// The GameObject that holds the child ennemySightOfView. It is hidden while charging, and its
    /// trigger radius is widened to 50 the first time a target is seen.
    /// </summary>
    GameObject LineOfSight;
    /// <summary>
    /// The charge speed: the velocity magnitude Charge sets.
    /// </summary>
    public float speed = 35f;
    /// <summary>
    /// Set false when a charge ends, which pins attackTimer at 0 in Attack. Update sets it true
    /// again once the retreat arrives.
    /// </summary>
    bool StartAttack = true;
    Vector3 MoveTo;

    float timerAttack = 0f;
    /// <summary>
    /// Seconds spent in the current charge; a value over 2 ends it.
    /// </summary>
    float timerCharge = 0.0f;

    /// <summary>
    /// Death fade amount, growing by 0.33 per second and written to "_Fade".
    /// </summary>
    float timerDeath = 0f;
    float timerRotation = 0f;
    Quaternion QuatRotationInit;
    Quaternion RotationBase = Quaternion.identity;
    Quaternion stockedQuat;
    bool isCharging = false;
    bool shouldRotate = false;
    /// <summary>
    /// True while walking to the retreat waypoint after a charge.
    /// </summary>
    bool isMoving = false;
    bool EndOfChargeRdy = false;
    /// <summary>
    /// Makes the aggro setup run once per sighting. A stun clears it, so the eye color and big HP
    /// bar are applied again afterward.
    /// </summary>
    bool asSeenBefore = false;
    /// <summary>
    /// Handle to the wind-up coroutine so only one is started; EndOfCharge clears it after stopping
    /// all coroutines.
    /// </summary>
    Coroutine rotationAttack;

    [SerializeField]
    ParticleSystem particle;

    AudioSource audio_Eboulement;
    protected override void Start()
    {
        base.Start();

        LineOfSight = transform.GetComponentInChildren<ennemySightOfView>().gameObject;

        stateController.rb = GetComponent<Rigidbody>();
        matBoss.SetFloat("_Fade", 0f);
        matBoss.SetColor("_Color_Emissive", eyesNeutral);
        audio_Eboulement = GetComponent<AudioSource>();

        attackTimer = 0f;
        // Frozen position keeps the idle boss from being pushed by collisions; Charge loosens this
        // to a Y-only freeze.
        stateController.rb.constraints = RigidbodyConstraints.FreezePosition;
    }

    /// <summary>
    /// A charge that strikes a protector on the Player layer ends at once.
    /// </summary>
    protected override void AttackFeedBack(FightFeedBack.HitFeedBack _hit)
    {
        base.AttackFeedBack(_hit);

        if (_hit.protector != null)
        {
            if (_hit.protector.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                EndOfCharge();
            }
        }
    }
    public override void Update()
    {
        base.Update();
        // The mouth joint tracks the player only when the boss is not charging, stunned or dead.
        if (!isCharging && !istunned && !isDead)
        {
            // la vision quand il attaque est désactivé pour le moment
            JointMouth.LookAt(PlayerManager.Instance.transform.position);
        }

        //Set la couleur du boss en fonction de son état
        if (isDead)
        {
            timerDeath += Time.deltaTime * 0.33f;
            matBoss.SetFloat("_Fade", timerDeath);
        }
        else if (istunned)
        {
            // The agent is turned off while stunned; EndOfCharge re-enables it.
            stateController.navMeshAgent.enabled = false;
            matBoss.SetColor("_Color_Emissive", eyesNeutral);
            asSeenBefore = false;
        }
        else if(istunned == false && stateController.chaseTarget != null && asSeenBefore == false)
        {
            LineOfSight.GetComponent<SphereCollider>().radius = 50f;
            matBoss.SetColor("_Color_Emissive", eyesAggro);
            NotificationSystem.instance.DisplayBigHPBar(stateController.ennemyData.ennemyName);
            asSeenBefore = true;
        }
       

       

        //Barre de Vie en fonction de la vie
        if (!isDead)
        {
            // Cracks grow as health drops: 300 of 1200 health gives 1 - 0.25 = 0.75.
            matBoss.SetFloat("_Fissure_Power", 1f - ((float)stateController.ennemyData.healthPoint / (float)stateController.ennemyData.maxHealthPoint));
            if (isMoving == true && stateController.navMeshAgent.enabled && stateController.navMeshAgent.isStopped == false)
            {
                // Arriving within 1 unit of the retreat point re-arms the attack and stops the
                // RotationMove coroutine, along with any other coroutine on this component.
                if (stateController.navMeshAgent.remainingDistance < 1f)
                {
                    StartAttack = true;
                    StopAllCoroutines();
                    isMoving = false;
                }
            }
        }
    }
    /// <summary>
    /// The direction is normalized, so the charge speed is always 35 whatever the distance: a
    /// target 10 units east gives a velocity of (35, 0, 0). The Y-only freeze lets the body slide
    /// horizontally, and the agent is disabled so it does not fight the physics.
    /// </summary>
    public void Charge(Vector3 _Pos)
    {
        LineOfSight.SetActive(false);
        EndOfChargeRdy = true;

        Vector3 GoTo = _Pos - this.transform.position;
        GoTo = GoTo.normalized;

        stateController.rb.constraints = RigidbodyConstraints.FreezePositionY;
        stateController.rb.isKinematic = false;
        stateController.navMeshAgent.enabled = false;

        // Utile pour le raycast 
        stateController.attackContrl.enabled = true;
        stateController.attackContrl.damage = stateController.ennemyData.attack;

        stateController.rb.velocity = GoTo * speed;

        isCharging = true;
    }

    /// <summary>
    /// Requires a chase target. It pushes the body away from the target at three times their
    /// offset, so a target 4 units away gives 12 units per second, and it lifts every constraint so
    /// the body can tumble.
    /// </summary>
    public override void Death()
    {
        base.Death();

        this.isDead = true;

        stateController.anim.SetBool("dead", true);
        Vector3 DirAttraction = (this.transform.position - stateController.chaseTarget.position) * 3;
        stateController.rb.velocity = DirAttraction;

        stateController.rb.constraints = RigidbodyConstraints.None;
     
        NotificationSystem.instance.HideBigHPBat();
    }

    /// <summary>
    /// With attackSpeed 6, a timer from 0 to 4 walks, from 4 to 6 winds up with charge-colored eyes
    /// and a spinning jaw, and above 6 launches the charge. The charge starts at any distance;
    /// attackRange only gates the "attack" trigger.
    /// </summary>
    public override void Attack()
    {
        if (!isDead)
        {
            base.Attack();

            if (StartAttack == false)
            {
                attackTimer = 0f;
            }

            if (istunned == false)
            {
                if (attackTimer > stateController.ennemyData.attackSpeed)
                {
                    float dist = Vector3.Distance(stateController.chaseTarget.position, stateController.transform.position);
                    if (dist < stateController.ennemyData.attackRange)
                    {
                        stateController.anim.SetTrigger("attack");
                    }
                    attackTimer = 0;

                    Charge(stateController.chaseTarget.position);
                }
                else if (attackTimer > stateController.ennemyData.attackSpeed - 2f)
                {
                    matBoss.SetColor("_Color_Emissive", eyesCharge);

                    stateController.anim.SetBool("Walk", false);
                    stateController.anim.SetBool("Attack", true);
                    if (rotationAttack == null)
                    {
                        rotationAttack = StartCoroutine(RotationAttack());
                    }
                }
                else
                {
                    stateController.anim.SetBool("Walk", true);
                }
            }

            // The end checks run in order: timeout, then slowdown, then stun. A timeout or
            // slowdown returns early, so the stun check does not run on that frame.
            if (isCharging == true)
            {
                if (timerCharge > 2.0f)
                {
                    EndOfCharge();

                    timerCharge = 0.0f;
                    stateController.attackContrl.enabled = false;
                    return;
                }

                if (stateController.rb != null)
                {
                    if (stateController.rb.velocity.magnitude < 8f)
                    {
                        EndOfCharge();

                        timerCharge = 0.0f;
                        stateController.attackContrl.enabled = false;
                        return;

                    }
                }
                

                if (istunned == true)
                {

                    EndOfCharge();
                    timerCharge = 0.0f;
                    stateController.attackContrl.enabled = false;
                }
                else
                {
                    timerCharge += Time.deltaTime;
                }
            }
        }

    }

   
    /// <summary>
    /// Does nothing if the boss is dead. Otherwise it restores sight and frozen position,
    /// re-enables the agent (stopped if stunned), and sends the boss to the waypoint farthest from
    /// it: with waypoints at distances 5, 12 and 8, the one at 12 is chosen. An empty waypoint list
    /// leaves the destination at the world origin.
    /// </summary>
    void EndOfCharge()
    {
        if (!isDead)
            {
                LineOfSight.SetActive(true);


                    StopAllCoroutines();
                    rotationAttack = null;
                    if (stateController.rb != null)
                        stateController.rb.constraints = RigidbodyConstraints.FreezePosition;

                    shouldRotate = true;

                    stockedQuat = transform.rotation;
                    stateController.navMeshAgent.enabled = true;
                isCharging = false;

                if (istunned == false)
                {
                    stateController.navMeshAgent.isStopped = false;
                }
                else
                {
                    stateController.navMeshAgent.isStopped = true;
                }

                stateController.attackContrl.enabled = false;
                    matBoss.SetColor("_Color_Emissive", eyesAggro);
                
                    timerCharge = 0.0f;

                    isMoving = true;
                    StartAttack = false;

                    Vector3 FinalWayPoint = Vector3.zero;
                    float DistMax = 0;
                    foreach (Vector3 way in stateController.wayPointList)
                    {
                        // The strict comparison keeps the earlier waypoint when two are equally
                        // far.
                        if (DistMax < Vector3.Distance(transform.position, way))
                        {
                            DistMax = Vector3.Distance(transform.position, way);
                            FinalWayPoint = way;
                        }
                    }

                    stateController.navMeshAgent.SetDestination(FinalWayPoint);

                    // This coroutine spins the mouth joint on every physics step until Update's
                    // arrival check or the next EndOfCharge stops all coroutines.
                    StartCoroutine(RotationMove(FinalWayPoint));
            }
    }
    
    /// <summary>
    /// Tries up to 30 random points within range of center, flattened to y = 0, and accepts the
    /// first that lies within 1 unit of the NavMesh. After 30 misses it returns false, with the
    /// result set to Vector3.zero.
    /// </summary>
    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 30; i++)
        {
            Vector3 randomPoint = center + Random.insideUnitSphere * range;
            randomPoint.y = 0; // force keep grounded
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }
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
    /// Hits are ignored after death, and STUN hits have no effect. A NORMAL hit removes damage
    /// minus defense, never less than zero, plays the effect 1 unit above the boss, and updates the
    /// big HP bar: 1000 of 1200 health shows 0.833.
    /// </summary>
    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        if(isDead == false)
        {
            if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.STUN)
            {

            }
            else if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.NORMAL)
            {
                audio_Eboulement.Play();
                int damageDone = _damageFeedBack.damage - enemydata.defense;
                enemydata.healthPoint -= damageDone > 0 ? damageDone : 0;

                Vector3 pos = this.transform.position;
                pos.y++;
                particle.transform.position = pos;
                particle.Play();
                NotificationSystem.instance.setPercentageBigHPBar((float)enemydata.healthPoint/ (float)enemydata.maxHealthPoint);
            }
        }

    }

    public override void Stun()
    {
        base.Stun();
       
        // Runs after base.Stun, because EndOfCharge reads istunned to decide whether the agent
        // stays stopped.
        EndOfCharge();
        
    }

    /// <summary>
    /// Stops the agent for _t seconds, counted in fixed steps, while turning the mouth joint. It
    /// then restarts the agent and clears isMoving.
    /// </summary>
    IEnumerator Rotation(float _t)
    {
        shouldRotate = true;

        stateController.navMeshAgent.isStopped = true;
        float Timer = 0f;

        Vector3 iniPos = transform.position;

        while (Timer < _t)
        {
           yield return new WaitForFixedUpdate();

            Vector3 PosJoueur = PlayerManager.Instance.transform.position;
            PosJoueur.y += 2;
            JointMouth.LookAt(Vector3.Lerp(JointMouth.forward, PosJoueur, Timer));

            Timer += Time.fixedDeltaTime;
        }
        stateController.navMeshAgent.isStopped = false;

        shouldRotate = false;
        isMoving = false;

        yield return 0;
    }
    /// <summary>
    /// Turns the jaw 10 degrees per second about its local x axis without end; only
    /// StopAllCoroutines ends it.
    /// </summary>
    IEnumerator RotationAttack()
    {
        while (true)
        {
            JointMouth.transform.Rotate(Vector3.right * Time.fixedDeltaTime * 10f);
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator RotationMove(Vector3 _Dir)
    {
        while (true)
        {
            JointMouth.transform.Rotate(_Dir * Time.fixedDeltaTime * 3f);
            yield return new WaitForFixedUpdate();
        }
    }


    /// <summary>
    /// Only a charging boss is stunned, for 2 seconds; it is also stopped dead, and the impact
    /// effect plays 1 unit above it.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("IgnoreCamera"))
        {
            if (isCharging)
            {
                stunDuration = 2.0f;
                Stun();

                stateController.rb.velocity = Vector3.zero;


                Vector3 t = transform.position;
                t.y += 1f;
                particle.transform.position = t;
                particle.Play();
            }

        }
    }
    
    /// <summary>
    /// Restores the living look, clears the sight and chase target, refreezes the position, and
    /// fills the big HP bar again.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        timerDeath = 0.0f;
        asSeenBefore = false;
        matBoss.SetFloat("_Fade",timerDeath );
        matBoss.SetColor("_Color_Emissive", eyesNeutral);
        stateController.view.isPlayerInSight = false;
        stateController.view.Player = null;
        stateController.chaseTarget = null;
        stateController.rb.constraints = RigidbodyConstraints.FreezePosition;
        NotificationSystem.instance.setPercentageBigHPBar(1.0f);
    }
}
