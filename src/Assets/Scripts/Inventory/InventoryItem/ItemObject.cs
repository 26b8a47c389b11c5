/*
 * Pickup in the world for one item: once data is set, the next Update applies its mesh to the
 * MeshFilter and MeshCollider and starts a lifetime, after which the object destroys itself.
 * Interacting adds one unit to the player's inventory and removes the pickup.
 */
using UnityEngine;

public class ItemObject : MonoBehaviour, IInteractable
{
    [SerializeField]   //object inside the item class 
    ItemData m_data;

    MeshFilter meshFilter;
    MeshCollider meshCollider;

    float lifeTimer;
    [SerializeField]
    float maxLifeTime;

    /// <summary>
    /// Starts true so data assigned in the Inspector is also applied on the first Update.
    /// </summary>
    bool isDirty = true;

    void Update()
    {
        if (isDirty && m_data != null)
        {
            Init();
            lifeTimer = Time.fixedTime + maxLifeTime;
            isDirty = false;
        }

        // lifeTimer stays 0 until data is applied, so data must be set before the first Update, as
        // Inventory does right after Instantiate.
        if (Time.time >= lifeTimer)
        {
            Destroy(gameObject);
        }
    }

    public ItemData data { get { return m_data; } set { m_data = value; isDirty = true; } }

    void Init()
    {
        meshFilter = gameObject.GetComponent<MeshFilter>();
        meshCollider = gameObject.GetComponent<MeshCollider>();

        meshFilter.mesh = data.mesh;
        meshCollider.sharedMesh = data.mesh;
    }

    void IInteractable.Interact()
    {
        Inventory inventory = PlayerManager.Instance.GetComponent<Inventory>();
        inventory.AddItem(m_data.nom, 1);
        Destroy(gameObject);
    }
}
