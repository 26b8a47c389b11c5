/*
 * Runtime stat block for an enemy. Awake copies the values from the ScriptableEnnemy asset and
 * records the spawn position and the StateController's starting state. As an auto-saving ISaveable
 * it stores nothing on Save. Load returns the enemy to full health and its initial AI state,
 * resumes the nav agent and refreshes the health bar.
 */
using UnityEngine;

public class EnemyData : MonoBehaviour, ISaveable
{
    public ScriptableEnnemy data;
    private int choosedPoint;

    public int healthPoint;
    public int maxHealthPoint;
    public int defense;
    public int attack;
    public float attackSpeed;
    public float patrolSpeed;
    public float chaseSpeed;
    public float attackRange;
    [Tooltip("If ennemy go further than this range in PlayeroutOfsight, Go back to patrol")]
    public float rangeUntilPatrol;
    public Vector3 initPos;
    public string ennemyName;
    public bool Stunned;
    public float TriggeredDistance;

    public State initState;

    private void Awake()
    {
        healthPoint = data.healthPoint;
        // Maximum health is taken from the asset's starting value, so a new enemy starts at full
        // health.
        maxHealthPoint = healthPoint;
        defense = data.defense;
        attack = data.attack;
        patrolSpeed = data.patrolSpeed;
        chaseSpeed = data.chaseSpeed;
        ennemyName = data.ennemyName;
        attackRange = data.attackRange;

        initPos = transform.position;
        rangeUntilPatrol = data.rangeUntilPatrol;
        attackSpeed = data.attackSpeed;
        TriggeredDistance = data.TriggeredDistance;

        // Needs a StateController on the same object whose currentState is already set when this
        // Awake runs.
        initState = gameObject.GetComponent<StateController>().currentState;
    }

    bool ISaveable.AutoSave
    {
        get
        {
            return true;
        }
    }

    void ISaveable.Save()
    {
    }

    void ISaveable.Load()
    {
        // Health is restored to the maximum captured in Awake, not re-read from the asset.
        healthPoint = maxHealthPoint;
        gameObject.GetComponent<StateController>().enemyScript.Reset();
        gameObject.GetComponent<StateController>().currentState = initState;
        gameObject.GetComponent<StateController>().navMeshAgent.isStopped = false;
        gameObject.GetComponent<StateController>().healthUI.SetHealthPointUI(healthPoint);
    }
}
