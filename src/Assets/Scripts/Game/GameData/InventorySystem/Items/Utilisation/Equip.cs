/*
 * Equips the item, by its data name, on the target's Inventory when it has one; returns 0 either
 * way.
 */
using UnityEngine;

/// <summary>
/// Gere l'équipement d'un joueur
/// </summary>
[CreateAssetMenu(fileName = "Equip", menuName = "Item/Utilisation/Equip")]
public class Equip : ItemUtilisation
{
    public override int Use(ItemData d,GameObject go)
    {
        if(go.GetComponent<Inventory>()!=null)
        {
            go.GetComponent<Inventory>().EquipItem(d.name);
        }
        return 0;
    }
}
