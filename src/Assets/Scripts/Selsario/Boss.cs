/*
 * Boss enemy that alternates between a melee attack and a physics-driven charge at its chase
 * target. Attack drives both. It triggers the attack animation when attackTimer exceeds
 * attackSpeed and the target is within attackRange, and it launches Charge on a separate timer.
 * Charge hands movement to a Rigidbody moving at speed 50 toward the target, enables the attack
 * controller and hides LineOfSight. After more than 4 seconds of charging, Attack fetches the
 * NavMeshAgent again, resumes it and restores LineOfSight. Incoming damage is reduced by defense.
 */
using UnityEngine;
using UnityEngine.AI;
using FightFeedBack;

public class Boss : Enemy, IDamageable
{
    float timerAttack;
    bool isCharging;
    Vector3 MoveTo;
    float timerCharge;

    protected override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Death()
    {
        base.Death();
        
        stateController.anim.SetBool("dead", true);
        
    }
    

    public void Charge(Vector3 _Pos)
    {
        Vector3 Direction;
        Direction = _Pos - transform.position;
        

        // Normalizing keeps the charge speed at 50 whatever the distance. A target at the boss's
        // own position gives a zero vector, and the boss does not move.
        Direction = Direction.normalized;
        
        // Reuses an existing Rigidbody, or adds one if the boss has none.
        stateController.rb = GetComponent<Rigidbody>();

        if(stateController.rb == null)
        {
            stateController.rb = gameObject.AddComponent<Rigidbody>();
        }

        // Only the reference held by stateController is cleared. The NavMeshAgent component stays
        // on the object and is looked up again when the charge ends.
        stateController.navMeshAgent = null;

        // Copies the attack stat into the attack controller's damage before enabling it for the
        // charge.
        stateController.attackContrl.damage = stateController.ennemyData.attack;

        stateController.attackContrl.enabled = true;

        stateController.rb.velocity = Direction * 50f;

        transform.Find("LineOfSight").gameObject.SetActive(false);

        

        isCharging = true;

    }

    

    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(MoveTo, new Vector3(5f, 5f, 5f));
    }

    

    public override void Attack()
    {
        base.Attack();
        
        // Melee: once attackTimer exceeds attackSpeed, the boss turns to face the target. The
        // timer then resets whether or not the target was within attackRange.
        if(attackTimer > stateController.ennemyData.attackSpeed)
        {
            
            stateController.transform.LookAt(stateController.chaseTarget);

            
            float distance = Vector3.Distance(stateController.chaseTarget.position, stateController.transform.position);

            if (distance < stateController.ennemyData.attackRange)
            {
                stateController.anim.SetTrigger("attack");
            }
            attackTimer = 0f;
        }
        

        // timerAttack grows only while the boss is not charging, so each charge waits attackSpeed
        // seconds after the previous one ended. Example with attackSpeed 2: a charge ends, and the
        // next one starts just over 2 seconds later.
        if(!isCharging)
        {
            if(stateController.chaseTarget != null)
            {
                if (timerAttack > stateController.ennemyData.attackSpeed)
                {
                    
                    timerAttack = 0f;

                    Charge(stateController.chaseTarget.position);
                }
            }
            timerAttack += Time.deltaTime;
        }

        else
        {
            // The charge ends after more than 4 seconds. Until then timerCharge counts up by frame
            // time.
            if(timerCharge > 4f)
            {
                stateController.navMeshAgent = GetComponent<NavMeshAgent>();

                isCharging = false;

                stateController.navMeshAgent.isStopped = false;

                stateController.attackContrl.enabled = false;

                timerCharge = 0f;

                transform.Find("LineOfSight").gameObject.SetActive(true);
            }

            else
                timerCharge += Time.deltaTime;
        }
    }

    #region IDamageable
    //Properties
    int IDamageable.HealthPoint => enemydata.healthPoint;
    int IDamageable.HealthPointMax => enemydata.maxHealthPoint;

    //Methods
    void IDamageable.TakeDammage(DamageFeedBack _damageFeedBack)
    {
        // Example: damage 15 against defense 20 gives -5, which is clamped to 0, so a weak hit
        // never raises health.
        int damageReal = (_damageFeedBack.damage - enemydata.defense);
        enemydata.healthPoint -= damageReal > 0 ? damageReal : 0;
    }

    #endregion
}
