/*
 * Drives one enemy's AI each frame. Awake gathers components from this object, its parent or its
 * children into public fields that State actions and decisions read. Update then runs the current
 * State's actions and transitions. After the state step, Update compares EnemyData.healthPoint
 * with a cached copy and refreshes the health bar only when it changed. Once health is zero or
 * less, it marks the Enemy dead and deactivates the GameObject three seconds later.
 * TransitionToState is where the current State changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class StateController : MonoBehaviour
{
    /// <summary>
    /// Current state.
    /// </summary>
    [Header("State")]
    public State currentState;

    #region Gestion Timer Death
    private bool Dying = false;
    #endregion

    [Header("WayPoint")]
    [SerializeField]
    public List<Vector3> wayPointList = new List<Vector3>();

    #region ActionVariable
    #region Moving
    /// <summary>
    /// Navmesh
    /// </summary>
    [HideInInspector]
    public NavMeshAgent navMeshAgent;

    /// <summary>
    /// Index of the next chekpoint.
    /// </summary>
    [HideInInspector]
    public int indexNextWayPoint;
    #endregion Moving

    #region Chasing
    /// <summary>
    /// To move Toward the target.
    /// </summary>
    [HideInInspector]
    public Transform chaseTarget;
    #endregion Chasing

    #region Attacking
    [HideInInspector]
    public EnemyData ennemyData;

    /// <summary>
    /// Animator for our enemy
    /// </summary>
    [HideInInspector]
    public Animator anim;
    #endregion Attacking

    #region Hearing and Vision
    /// <summary>
    /// Detecte the player state and if he is in vision.
    /// </summary>
    [HideInInspector]
    public ennemySightOfView view;
    #endregion Hearing and Vision

    #region UI
    /// <summary>
    /// UI script of the Health Bar.
    /// </summary>
    [HideInInspector]
    public EnnemyHealthUI healthUI;

    [HideInInspector]
    public Enemy enemyScript;
    #endregion UI

    #region Stun
    [HideInInspector]
    public Rigidbody rb;
    #endregion Stun

    #region Death + Drop
    [HideInInspector]
    public Inventory inventory;
    #endregion

    #region Attack
    [HideInInspector]
    public AttackerControler attackContrl;
    #endregion Attack

    #endregion ActionVariable

    /// <summary>
    /// Last health value pushed to the health bar; Update compares it with EnemyData.healthPoint so
    /// the bar is only refreshed when health changes.
    /// </summary>
    int actualHealth;

    #region LayerMask
    public LayerMask lm;
    #endregion

    /// <summary>
    /// Called when this component awakes.
    /// </summary>
    void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        ennemyData = GetComponent<EnemyData>();
        // Needs both a NavMeshAgent and an EnemyData on this object; the agent starts at patrol
        // speed.
        navMeshAgent.speed = ennemyData.patrolSpeed;
        anim = GetComponentInChildren<Animator>();
        view = GetComponentInChildren<ennemySightOfView>();
        healthUI = GetComponentInChildren<EnnemyHealthUI>();
        inventory = GetComponent<Inventory>();

        // The Enemy lookup tries this object only when an Animator was found among the children;
        // otherwise it goes straight to the parent, then the children.
        if (anim != null)
        {
            enemyScript = GetComponent<Enemy>();
        }

        if (enemyScript == null)
        {
            enemyScript = GetComponentInParent<Enemy>();
        }

        if (enemyScript == null)
        {
            enemyScript = GetComponentInChildren<Enemy>();
        }

        attackContrl = GetComponent<AttackerControler>();

        if(attackContrl == null)
        {
            attackContrl = GetComponentInParent<AttackerControler>();
        }

        if(attackContrl == null)
        {
            attackContrl = GetComponentInChildren<AttackerControler>();
        }

        if (anim == null)
        {
            anim = GetComponentInParent<Animator>();
        }

        if (anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }

        // Seeded here so the starting health does not count as a change on the first Update.
        actualHealth = ennemyData.healthPoint;

        if (attackContrl != null)
        {
            // Overwrites any damage set on the AttackerControler in the inspector with
            // EnemyData.attack.
            attackContrl.damage = ennemyData.attack;
        }
    }

    void Update()
    {
        // With no State assigned the AI does nothing, but the health check below still runs.
        if (currentState != null)
            currentState.UpdateState(this);

        if (ennemyData.healthPoint != actualHealth)
        {
            actualHealth = ennemyData.healthPoint;
            healthUI.SetHealthPointUI(actualHealth);

            // Example: health going from 10 to -5 sets the bar to -5, flags the Enemy as dead and
            // starts the three-second timer that deactivates this GameObject.
            if (ennemyData.healthPoint <= 0)
            {
                enemyScript.isDead = true;
                StartCoroutine(DyingTimer(3));
            }
        }
    }

    /// <summary>
    /// Function to transition to a given State.
    /// </summary>
    /// <param name="nextState">The state to move to.</param>
    public void TransitionToState(State nextState)
    {
        // State.CheckTransition calls this once per transition in order, so when several fire in
        // one frame the last call wins; passing the current state changes nothing, and a null
        // state stops the AI because Update skips it.
        if (nextState != currentState)
        {
            currentState = nextState;
        }
    }

    #region DebugTools
    private void OnDrawGizmosSelected()
    {
        if (wayPointList.Count > 0)
        {
            Gizmos.color = Color.cyan;
            for (int i = 0; i < wayPointList.Count; ++i)
            {
                Gizmos.DrawSphere(wayPointList[i], 1.0f);
                // The modulo wraps the last index back to 0, so three points draw 0 to 1, 1 to 2
                // and 2 to 0; a single point draws a zero-length line to itself.
                Gizmos.DrawLine(wayPointList[i], wayPointList[(i + 1) % wayPointList.Count]);
            }
        }
    }

    [ExecuteInEditMode]
    public void addWayPoint(Vector3 _Position)
    {

        // Recreates the list when it has been set to null before adding the point.
        if (wayPointList == null)
        {
            wayPointList = new List<Vector3>();
        }
        wayPointList.Add(_Position);
    }
    #endregion DebugTools

    #region Coroutine
    IEnumerator DyingTimer(float _timer)
    {
        yield return new WaitForSeconds(_timer);
        // The object is deactivated rather than destroyed, so it and its components remain in the
        // scene.
        gameObject.SetActive(false);
    }
    #endregion
}
