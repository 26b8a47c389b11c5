/*
 * Asset describing one kind of item: display name, visuals, price, weight, type and description,
 * plus optional use and equipment assets. Item stacks reference these assets, and ItemManager
 * looks them up by name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Item/New Item")]
public class ItemData : ScriptableObject
{
    /// <summary>
    /// itemTypeCount isn't an item kind; Item uses it for stacks without data.
    /// </summary>
    public enum ItemType
    {
        CONSOMABLE,
        INGREDIENT,
        SHIELD,
        WEAPON,
        QUEST, //"IMPOSSIBLE A VENDRE PAR LE JOUEUR"
        OTHER,
        itemTypeCount
    }

    [SerializeField]
    LocalisedString m_name = "Item";
    [SerializeField]
    Sprite m_sprite;
    [SerializeField]
    Mesh m_mesh;
    [SerializeField]
    Material[] m_Materials;
    /// <summary>
    /// Starts at -1, so an asset stays unsellable until a positive price is set.
    /// </summary>
    [SerializeField]
    int m_itemPrice = -1;
    [SerializeField]
    ItemType m_itemType;
    [SerializeField]
    float m_weight = 0;
    [SerializeField]
    LocalisedString m_description = "Nothing";


    public ItemUtilisation utilisation;
    public Equipement equipement;

    /// <summary>
    /// Copies the fields one by one; utilisation and equipement aren't copied.
    /// </summary>
    public ItemData(ItemData _item)
    {
        m_name = _item.m_name;
        m_sprite= _item.sprite;
        m_mesh= _item.mesh;
        m_itemPrice = _item.price;
        m_weight = _item.weight;
        m_itemType = _item.m_itemType;
        m_description = _item.description;
        m_Materials = _item.materials;
    }
    public ItemData(ItemData _item,int _quantity)
    {
        m_name = _item.m_name;
        m_sprite = _item.sprite;
        m_mesh = _item.mesh;
        m_itemPrice = _item.price;
        m_weight = _item.weight;
        m_itemType = _item.m_itemType;
        m_description = _item.description;
        m_Materials = _item.materials;
    }
    //---------------------------------VARIABLE PUBLIC ACCESSOR-------------------------------------


   public LocalisedString nom                      {get{if(m_name!=null){return m_name;}return string.Empty;}}
   public Sprite sprite                     {get{return m_sprite;}}
   public Mesh mesh                          {get{return m_mesh; }}
   public int price                         {get{return m_itemPrice;}}
   public float weight                      {get{return m_weight;}}
   public string description                {get{return m_description;}}
   public ItemType type                     {get{return m_itemType;}}
   public Material[] materials              {get { return m_Materials; } set { m_Materials = value; } }

    //----------------------------------PUBLIC METHODS--------------------------------------

    public bool IsSellable()
    {
        // Quest items and items priced at 0 or below can't be sold.
        return (m_itemType != ItemType.QUEST && m_itemPrice > 0);
    }
    public bool IsQuestItem()
    {
        return (m_itemType == ItemType.QUEST);
    }
    /// <summary>
    /// Delegates to the utilisation asset, which must be set; Inventory.UseItem checks this first.
    /// </summary>
    public int Use(GameObject go)
    {
        return utilisation.Use(this,go);
    }
}
