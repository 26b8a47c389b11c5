/*
 * Base behaviour for enemy types. Start finds the StateController and EnemyData on this object,
 * its parent or its children, and registers a hit callback with the attack controller. The class
 * holds the dead and stunned flags plus the stun and attack timers. Subclasses and AI states drive
 * these through the virtual Attack, Stun, Death and Reset methods.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(StateController), typeof(NavMeshAgent))]
public class Enemy : MonoBehaviour
{
    protected StateController stateController;
    protected EnemyData enemydata;

    private bool _isDead;
    private bool _isStunned;

    protected float stunTimer;
    public float stunDuration;
    /// <summary>
    /// Starts high so the first attack is not held back by an attack-speed check such as the one in
    /// Fighter.Attack.
    /// </summary>
    protected float attackTimer = 500;        

    public bool isDead { get { return _isDead; } set { _isDead = value; } }
    public bool istunned { get { return _isStunned; } set { _isStunned = value; } }

    /// <summary>
    /// Turning the attack controller off after a hit stops it from applying another until something
    /// enables it again.
    /// </summary>
    protected virtual void AttackFeedBack(FightFeedBack.HitFeedBack _hit)
    {
        stateController.attackContrl.enabled = false;
    }

    protected virtual void Start()
    {
        stateController = GetComponent<StateController>();
        if (stateController == null)
        {
            stateController = GetComponentInParent<StateController>();
        }

        if (stateController == null)
        {
            stateController = GetComponentInChildren<StateController>();
        }

        enemydata = GetComponent<EnemyData>();
        if (enemydata == null)
        {
            enemydata = GetComponentInParent<EnemyData>();
        }

        if (enemydata == null)
        {
            enemydata = GetComponentInChildren<EnemyData>();
        }

        if (stateController.attackContrl != null)
        {
            stateController.attackContrl.SetFeedBackFunction(AttackFeedBack);
        }
    }

    //STATES METHODS
    #region STATES METHODS
    public virtual void Update()
    {
    }

    /// <summary>
    /// Push the enemy a small piece away.
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="force"></param>
    public void ExplosivBreath(Vector3 dir, float force)
    {
        //seulement si il n'a pas de rigidbody
        if (stateController.rb == null)
        {
            stateController.navMeshAgent.enabled = false;
            // Physics takes over from the NavMeshAgent: the agent is disabled, a Rigidbody is
            // added and pushed once, and its vertical position is frozen.
            stateController.rb = stateController.gameObject.AddComponent<Rigidbody>();
            stateController.rb.AddForce(dir * force, ForceMode.Impulse);
            stateController.rb.constraints = RigidbodyConstraints.FreezePositionY;
        }
        else if (stateController.rb.velocity.magnitude > 1.0f)
        {
            // An enemy already pushed and still moving faster than 1 unit per second is stopped by
            // making its body kinematic and zeroing its velocity.
            stateController.rb.isKinematic = true;
            stateController.rb.velocity = Vector3.zero;
        }
        
        stunDuration = 2;
        Stun();
    }

    public virtual void Attack()
    {
        attackTimer += Time.deltaTime;
    }

    /// <summary>
    /// Must be called every frame while stunned: each call adds deltaTime until stunTimer passes
    /// stunDuration, then the stun ends and both values reset to 0. Example: with stunDuration 2,
    /// the stun ends on the first call after about 2 seconds of accumulated frame time.
    /// </summary>
    public virtual void Stun()
    {        
        if (stunTimer > stunDuration)
        {
            _isStunned = false;
            stunTimer = 0;
            stunDuration = 0;
        }
        else
        {
            _isStunned = true;
            stunTimer += Time.deltaTime;
        }
    }

    public virtual void Death()
    {
        // Passes Vector3.up and a random vector whose components each lie between 0.25 and 0.5.
        if(stateController.inventory != null)
            stateController.inventory.DropAllItemOnGround(Vector3.up, new Vector3(Random.Range(0.25f, 0.5f), Random.Range(0.25f, 0.5f), Random.Range(0.25f, 0.5f)));
    }

    public virtual void Reset()
    {
        _isDead = false;
        _isStunned = false;
    }
    #endregion STATES METHODS

}
