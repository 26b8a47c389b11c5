/*
 * Scene singleton holding the catalogue of ItemData assets and the pickup prefab spawned for
 * dropped items. The first instance to wake registers itself, and later ones destroy their game
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    [SerializeField]
    private List<ItemData> items;
    [SerializeField]
    GameObject itemObject;

    //INSTANCE SINGLETON
    private static ItemManager instance = null;

    void Awake()
    {
        if (!ItemObject)
        {
            Debug.LogError("ItemObject on ItemManager is missing");
        }
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    public static ItemManager Instance { get { return instance; } }
    public GameObject ItemObject { get { return itemObject; } }

    public int CountItems()
    {
        return items.Count;
    }

    /// <summary>
    /// Linear search by display name, returning the first match or null; Inventory.AddItem builds
    /// new stacks from it.
    /// </summary>
    public ItemData GetItem(string _name)
    {
        foreach (ItemData item in items)
        {
            if (item.nom == _name)
            {
                return item;
            }
        }
        return null;
    }

    public ItemData GetItem(int _id)
    {
        // No range check here; an out-of-range id throws from the List indexer.
        return items[_id];
    }
}
