/*
 * One inventory stack: a reference to an ItemData asset, a quantity and an equipped flag. Its
 * getters fall back to neutral values when data is null.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Item
{
    public ItemData data;
    public int quantity;

    bool equiped;

    public Item(ItemData _data, int _quantity)
    {
        data = _data;
        quantity = _quantity;
    }
    /// <summary>
    /// Copies the data reference, so both stacks share one ItemData; Equiped starts false in the
    /// copy.
    /// </summary>
    public Item(Item _item)
    {
        data = _item.data;
        quantity = _item.quantity;
    }

    public bool Equiped
    {
        get { return equiped; }

        set
        {
            // Only shields and weapons can hold true; data is read directly here, so it must be
            // set.
            if (data.type == ItemData.ItemType.SHIELD || data.type == ItemData.ItemType.WEAPON)
            {
                equiped = value;
            }
            else
            {
                equiped = false;
            }
        }
    }

    public int Price { get { if (data == null) { return 0; } return data.price; } }
    public string Name { get { if (data == null) { return string.Empty; } return data.nom; } }
    /// <summary>
    /// itemTypeCount is the type of a stack without data and matches no real type.
    /// </summary>
    public ItemData.ItemType type { get { if (data == null) { return ItemData.ItemType.itemTypeCount; } return data.type; } }
    public float weight { get { if (data == null) { return 0; } return data.weight; } }
    public int UseItem(GameObject go)
    {
       return data.Use(go);
    }
}
