using UnityEngine;

public abstract class ItemUtilisation : ScriptableObject
{
    /// <summary>
    /// int corespond to the number of item "used" when a use, 
    /// if this item is at 0, all items disappear;
    /// </summary>
    public int usedItems;
    /// <summary>
    /// Receives the item's data and the target object. Inventory ignores the returned int.
    /// </summary>
    public abstract int Use(ItemData d, GameObject go);
}
