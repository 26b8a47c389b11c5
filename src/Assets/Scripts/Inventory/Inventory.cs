/*
 * Holds a character's item stacks, money and weight limit, with methods to add, remove, use, equip
 * and drop items. Stacks are found by item name and the first match wins. Several rules apply only
 * when this component sits on the player's object: auto-equipping in Awake, money notifications,
 * and SubItem refusing to remove the last sword or shield. AddItem, UseItem and EquipItem set
 * DisplayIsDirty so a display can redraw; SubItem and Delete don't. Weight is recomputed from the
 * stacks on each query.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Inventory : MonoBehaviour, ISaveable
{
    /// <summary>
    /// One entry per stack; AddItem merges into an existing stack of the same name.
    /// </summary>
    [SerializeField]
    private List<Item> m_items;

    //WeightMax total for this character
    [SerializeField]
    float m_WeightMax;

   
    [SerializeField]
    float m_money;

    [SerializeField]
    Image m_imageMoney;

    /// <summary>
    /// Precalculed value of all items weight(save the instance of this class)
    /// </summary>
    private float m_inventoryWeight;

    /// <summary>
    /// Tells if Inventory Display Should be updated
    /// </summary>
    private bool displayIsDirty = false;

    public bool DisplayIsDirty
    {
        get { return this.displayIsDirty; }
        set { this.displayIsDirty = value; }
    }

    //----------------------------------------CONSTRUCTOR------------------------------------------

    private void Awake()
    {
        m_inventoryWeight = CountWeight();

        // Only the player's inventory auto-equips: the first weapon and the first shield in list
        // order, logging an error for each missing kind.
        if (PlayerManager.Instance != null && PlayerManager.Instance.GetComponent<Inventory>() == this)
        {
            bool shieldEquiped = false;
            bool swordEquiped = false;

            foreach (Item item in m_items)
            {
                if (item.type == ItemData.ItemType.WEAPON && !swordEquiped)
                {
                    EquipItem(item.Name);
                    swordEquiped = true;
                }
                if (item.type == ItemData.ItemType.SHIELD && !shieldEquiped)
                {
                    EquipItem(item.Name);
                    shieldEquiped = true;
                }

            }

            if (!shieldEquiped)
            {
                Debug.LogError("No Shield Equiped");
            }
            if (!swordEquiped)
            {
                Debug.LogError("No Sword Equiped");
            }
        }

        // Registers the messages SubItem shows when it refuses to remove the last sword or shield.
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryCanSellLastSword", "You can't sell your last sword.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryCanSellLastSword", "Vous ne pouvez pas vendre votre derniere épée.");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryCanSellLastShield", "You can't sell your last shield.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryCanSellLastShield", "Vous ne pouvez pas vendre votre dernier bouclier.");
    }

    //----------------------------------------PROPERTIES------------------------------------------

    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
    }

    void ISaveable.Load()
    {
    }

    /// <summary>
    /// Counts stacks, not units: three potions in one stack count as 1.
    /// </summary>
    public float ItemCount
    {
        get
        {
            if (m_items != null)
            {
                return m_items.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// Indices at or past Count give null instead of throwing; the setter writes straight through
    /// setValue.
    /// </summary>
    public Item this[int _key]
    {
        get
        {
            if (m_items != null && _key < m_items.Count)
            {
                return m_items[_key];
            }
            else
            {
                return null;
            }
        }
        set
        {
            setValue(_key, value);
        }
    }

    /// <summary>
    /// The setter replaces the first stack with that name in place; an unknown name only logs a
    /// warning.
    /// </summary>
    public Item this[string _key]
    {
        get
        {
            if (m_items != null)
            {
                return getItemByName(_key);
            }
            else
            {
                return null;
            }
        }
        set
        {
            Item item = getItemByName(_key);
            if (item != null)
            {
                m_items[m_items.IndexOf(item)] = value;
            }
            else
            {
                Debug.LogWarning("That item doesn't exist in this inventory");
            }
        }
    }

    private void setValue(int _key, Item _item)
    {
        m_items[_key] = _item;
    }

    private float InventoryWeight
    {
        get { return CountWeight(); }
    }

    /// <summary>
    /// Notifies only for the player's inventory outside the trade interface: going from 50 to 30
    /// reports 20 lost and 30 left. The value is stored in every case.
    /// </summary>
    public float Money
    {
        get { return m_money; }
        set
        {
            if (PlayerManager.Instance.GetComponent<Inventory>() == this && GUIManager.instance.IsOpen(INTERFACE.TRADE) == false)
            {
                if (value < m_money)
                {
                    NotificationSystem.instance.Notify("You've lost " + (m_money - value) + Globals.MONEY_NAME + ". You now have " + value + Globals.MONEY_NAME, m_imageMoney.sprite);
                }
                else if (value > m_money)
                {
                    NotificationSystem.instance.Notify("You've earned " + (value - m_money) + Globals.MONEY_NAME + ". You now have " + value + Globals.MONEY_NAME, m_imageMoney.sprite);
                }
            }

            m_money = value;
        }
    }

    public Item First
    {
        // Unlike the int indexer, this throws on an empty list.
        get { return m_items[0]; }
    }
    public Item getItemByName(string _name)
    {
        // Linear search on Name, returning the first match or null.
        foreach (Item item in m_items)
        {
            if (item.Name == _name)
            {
                return item;
            }
        }
        return null;
    }

    //----------------------------------------METHODS------------------------------------------

    /// <summary>
    /// Inventory filling rate between 0f and 1f
    /// </summary>
    public float InventoryRate()
    {
        // Weight 30 against a max of 120 gives 0.25. The result isn't clamped, so an overloaded
        // inventory goes above 1, and a max of 0 gives infinity or NaN.
        return InventoryWeight / m_WeightMax;
    }

    /// <summary>
    /// Exceed the max weight for a character
    /// </summary>
    public bool InventoryFull()
    {
            // Counts as full at exactly the limit too.
            return InventoryWeight >= m_WeightMax;
        
    }

    /// <summary>
    /// Remove an item from this inventory
    /// </summary>
    public bool Delete(string _name)
    {
        // Removes only the first stack with that name, whatever its quantity.
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].Name == _name)
            {
                m_items.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Remove an item from this inventory based on the Id in the list
    /// </summary>
    public bool Delete(int _ID)
    {
        // Succeeds for any index from 0 to Count - 1; other values return false.
        for (int i = 0; i < m_items.Count; i++)
        {
            if (i == _ID)
            {
                m_items.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Add an item in this inventory
    /// </summary>
    public void AddItem(string _name, int _quantity)
    {
        // Stacks onto an existing entry by name; otherwise builds one from the ItemManager
        // template, and an unknown name gives a stack with null data.
        Item itemExist = getItemByName(_name);
        if (itemExist != null)
        {
            itemExist.quantity += _quantity;
        }
        else
        {
            m_items.Add(new Item(ItemManager.Instance.GetItem(_name), _quantity));
        }

        displayIsDirty = true;
    }

    /// <summary>
    /// Substitude an item from this inventory
    /// </summary>
    public bool SubItem(string _name, int _quantity)
    {
        foreach (Item item in m_items)
        {
            if (item.Name == _name)
            {
                // The guard applies only to the player's inventory: removing the single remaining
                // sword or shield unit is refused with a notification.
                if (PlayerManager.Instance.GetComponent<Inventory>() == this)
                {
                    if (item.type == ItemData.ItemType.WEAPON && TypeItemIsOnlyOne(ItemData.ItemType.WEAPON))
                    {
                        NotificationSystem.instance.Notify(LocalizationManager.getString("InventoryCanSellLastSword"));
                        return false;
                    }
                    if (item.type == ItemData.ItemType.SHIELD && TypeItemIsOnlyOne(ItemData.ItemType.SHIELD))
                    {
                        NotificationSystem.instance.Notify(LocalizationManager.getString("InventoryCanSellLastShield"));
                        return false;
                    }
                }

                // Removing more than the stack holds fails with no change, and removing exactly
                // all of it deletes the stack by name. Returning right after Delete stops the
                // foreach from moving on through the changed list.
                int remaining = item.quantity - _quantity;
                if (remaining < 0)
                {
                    return false;
                }
                else if (remaining == 0)
                {
                    return (Delete(item.data.nom));
                }
                else
                {
                    item.quantity = remaining;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sort the inventory list from weakest price to greatest.
    /// </summary>
    public void SortInventoryByPrice()
    {
        // List.Sort isn't stable, so equal prices may swap their relative order.
        m_items.Sort((_a, _b) =>
        {
            if (_a.Price > _b.Price) return 1;
            if (_a.Price < _b.Price) return -1;

            return 0;
        });
    }

    /// <summary>
    /// Sort the inventory list from weakest quantity to greatest.
    /// </summary>
    public void SortInventoryByQuantity()
    {
        m_items.Sort((_a, _b) =>
        {
            if (_a.quantity > _b.quantity) return 1;
            if (_a.quantity < _b.quantity) return -1;

            return 0;
        });
    }

    /// <summary>
    /// Sort the inventory list in alphabetical order.
    /// </summary>
    public void SortInventoryByName()
    {
        m_items.Sort((_a, _b) => _a.Name.CompareTo(_b.Name));
    }

    //------------------------------------ITEM MANAGEMENT-------------------------------------------

    public void DropAllItemOnGround(Vector3 _localShiftPosition ,Vector3 _forceExplosion)
    {    
        // Spawns one pickup per unit, so a stack of 3 gives 3 objects, all with the same offset
        // and velocity; the list is then emptied with no last-weapon check.
        foreach (Item item in m_items)
        {
            for (int i = 0; i < item.quantity; i++)
            {
                GameObject itemObj = GameObject.Instantiate(ItemManager.Instance.ItemObject, transform.position + _localShiftPosition, Quaternion.identity);
                itemObj.GetComponent<ItemObject>().data = item.data;
                itemObj.GetComponent<Rigidbody>().velocity = _forceExplosion;
            }
        }
        m_items.Clear();          
    }

    public void DropItemOnground(int _id, Vector3 _localShiftPosition, Vector3 _forceExplosion)
    {
        // Out-of-range ids and the last sword or shield are ignored for any owner, while SubItem
        // guards only the player.
        if (_id >= m_items.Count)
        {
            return;
        }
        if (m_items[_id].type == ItemData.ItemType.WEAPON && TypeItemIsOnlyOne(ItemData.ItemType.WEAPON))
        {
            return;
        }
        if (m_items[_id].type == ItemData.ItemType.SHIELD && TypeItemIsOnlyOne(ItemData.ItemType.SHIELD))
        {
            return;
        }

        // The pickup is created before SubItem, which may remove the stack at _id.
        GameObject itemObj = GameObject.Instantiate(ItemManager.Instance.ItemObject, transform.position + _localShiftPosition, transform.rotation);
        itemObj.GetComponent<ItemObject>().data = m_items[_id].data;
        itemObj.GetComponent<Rigidbody>().velocity = _forceExplosion;

        // Removes one unit by name, so it acts on the first stack with that name.
        SubItem(m_items[_id].data.nom, 1);
    }

    public bool UseItem(string _name,GameObject go)
    {
        foreach (Item item in m_items)
        {
            // Only items with a utilisation asset can be used, and each use takes usedItems units:
            // a stack of 3 with usedItems 1 leaves 2, while a stack of 1 is used and then deleted.
            if (item.Name == _name && item.data.utilisation != null)
            {
                int remaining = (item.quantity - item.data.utilisation.usedItems);
                if (remaining < 0)
                {
                    return false;
                }
                else if (remaining == 0)
                {
                    item.UseItem(go);
                    displayIsDirty = true;
                    return Delete(item.data.nom);
                    
                  
                }
                else
                {
                    item.quantity = remaining;
                    item.UseItem(go);
                    displayIsDirty = true;
                    item.quantity = remaining;
                    return true;
                }

            }
        }
        return false;
    }

    public bool EquipItem(string _name)
    {
        foreach (Item item in m_items)
        {
            if (item.Name == _name)
            {
                // Weapons and shields go to the player's FightControler whichever inventory this
                // is; other types are found but can't be marked equipped, since Item.Equiped
                // forces false for them.
                switch (item.type)
                {
                    case ItemData.ItemType.SHIELD:
                        PlayerManager.Instance.FightControler.Shield = item.data.equipement as ShieldObject;
                        item.Equiped = true;
                        break;
                    case ItemData.ItemType.WEAPON:
                        PlayerManager.Instance.FightControler.Weapon = item.data.equipement as WeaponObject;
                        item.Equiped = true;
                        break;
                    default:
                        break;
                }

                // Clears Equiped on every other-named stack of the same type.
                foreach (var itemS in m_items)
                {
                    if (itemS.type == item.type && itemS.Name != item.Name)
                    {
                        itemS.Equiped = false;
                    }
                }
                displayIsDirty = true;
                return true; //once we find the item & equiped it, we stop the loop
            }

        }
        return false;
    }

    /// <summary>
    /// Scales each axis of rateDir by its own random factor from 0.5 to 1: (2, 4, 0) gives x in [1,
    /// 2], y in [2, 4] and z 0.
    /// </summary>
    public static Vector3 GetRandomExplosion(Vector3 rateDir)
    {
        return new Vector3(UnityEngine.Random.Range(0.5f, 1) * rateDir.x, UnityEngine.Random.Range(0.5f, 1) * rateDir.y, UnityEngine.Random.Range(0.5f, 1) * rateDir.z);
    }

    //----------------------------------------PRIVATE METHOD------------------------------------------

    /// <summary>
    /// Count all the item weight in the inventory
    /// </summary>
    private float CountWeight()
    {
        // Sums weight times quantity: stacks of weight 1.5 with quantity 4 and weight 2 with
        // quantity 1 give 8. Stacks without data add nothing.
        float res = 0;
        if (m_items.Count == 0)
        {
            return 0;
        }
        foreach (Item item in m_items)
        {
            if (item.data != null)
            {
                res += item.weight * item.quantity;
            }
        }
        return res;
    }

    /// <summary>
    /// Get all the items in the list corresponding to the param _type
    /// in some order define by the list
    /// </summary>
    private List<Item> GetListOfType(ItemData.ItemType[] _type)
    {
        // The result is grouped in the order of _type; a type listed twice adds its items twice.
        List<Item> res = new List<Item>();

        for (int i = 0; i < _type.Length; i++)
        {
            foreach (Item item in m_items)
            {
                if (item.type == _type[i])
                {
                    res.Add(item);
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Check if an item of type [_type] exist in the characters inventory
    /// </summary>
    private bool TypeItemExist(ItemData.ItemType _type)
    {
        foreach (Item item in m_items)
        {
            if (item.type == _type)
            {
                return true;
            }
        }
        return false;
    }


    private bool TypeItemIsOnlyOne(ItemData.ItemType _type)
    {
        // Counts units across all stacks of the type: one sword of quantity 1 gives true; a stack
        // of 2, two stacks of 1, or none give false.
        int quantity = 0;
        foreach (Item item in m_items)
        {
            if (item.type == _type)
            {
                quantity += item.quantity;
            }
        }
        if(quantity == 1)
        {
            return true;
        }
        return false;
    }
}
