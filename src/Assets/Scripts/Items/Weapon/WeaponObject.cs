/*
 * Weapon asset created from the Equipment menu. Its normal and maximum damage, cast speed and
 * attack speed are set in the inspector and exposed read-only through properties, alongside an
 * ItemData reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Equipment/New Weapon")]
public class WeaponObject : Equipement
{
    [SerializeField]
    private int normalDamage;
    [SerializeField]
    private int maxDamage;
    [SerializeField]
    private float castSpeed;
    [SerializeField]
    private float attackSpeed;

    [HideInInspector]
    public int NormalDamage { get { return normalDamage; } }
    [HideInInspector]
    public int MaxDamage { get { return maxDamage; } }
    [HideInInspector]
    public float CastSpeed { get { return castSpeed; } }
    [HideInInspector]
    public float AttackSpeed { get { return attackSpeed; } }

    public ItemData itemData;
}
