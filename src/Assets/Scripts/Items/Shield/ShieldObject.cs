/*
 * Shield asset created from the Equipment menu; serialized protection and speed are exposed
 * read-only through properties, alongside an ItemData reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Shield", menuName = "Equipment/New Shield")]
public class ShieldObject : Equipement
{
    [SerializeField]
    private int protection;
    [HideInInspector]
    public int Protection { get { return protection; } }

    [SerializeField]
    private float speed;
    [HideInInspector]
    public float Speed { get { return speed; } }

    public ItemData itemData;
}
