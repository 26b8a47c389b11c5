/*
 * A ScriptableObject asset that holds one enemy's tuning values: name, type, combat stats and the
 * speeds and distances for patrol, chase and sight. The Inspector Range attributes limit what can
 * be entered, not values set from code.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Ennemy", menuName = "Ennemy/New Ennemy")]
public class ScriptableEnnemy : ScriptableObject
{
    public string ennemyName;

    /// <summary>
    /// Declared inside the class, so other code names it as ScriptableEnnemy.ENNEMYTYPE.
    /// </summary>
    public enum ENNEMYTYPE { Basic1,Basic2,Basic3};
    [Range(1, 18000)]
    public int healthPoint;
    [Range(1, 18000)]
    public int defense;
    [Range(1, 18000)]
    public int attack;
    [Range(1, 100)]
    public float attackSpeed;
    [Range(1, 100)]
    public float patrolSpeed;
    [Range(1, 100)]
    public float chaseSpeed;
    [Range(1, 100)]
    public float attackRange;
    [Range(1, 100)]
    public float TriggeredDistance;
    [Range(1, 100)]
    [Tooltip("If ennemy go further than this range in PlayeroutOfsight, Go back to patrol")]
    public float rangeUntilPatrol;
    public ENNEMYTYPE ennemyType;
    
}
