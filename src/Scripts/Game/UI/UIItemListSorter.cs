/*
 * Builds one button per item of an Inventory under the contain transform and keeps the UI
 * selection, the 3D preview panel and the inventory in step. Start binds it to the player's
 * Inventory, and setting inventory rebinds it and rebuilds. Each frame, Update restores a lost
 * selection, records which button is selected as an index into the inventory, shows that item in
 * the preview, and rebuilds when the inventory reports a dirty display. The Delete button and
 * clicks act on that recorded index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Affiche la liste des items d'un inventaire passé en paramétre
/// </summary>
public class UIItemListSorter : MonoBehaviour {
    private Inventory m_inventory;
    [SerializeField]private GameObject textBoxPrefabs;
    [SerializeField] private Transform contain;
    private List<GameObject> textBoxList = new List<GameObject>();
    /// <summary>
    /// Index of the selected button, used as the inventory index; -1 until a button is selected,
    /// which blocks drop and use.
    /// </summary>
    private int selected = -1;

    public Inventory inventory
    {
        set
        {
            m_inventory = value;
            UpdateList();
        }
    }
    void Start () {
        m_inventory = PlayerManager.Instance.gameObject.GetComponent<Inventory>();
        UpdateList();
    }
    private void OnEnable()
    {
        // On re-enable, the first button is selected again when any exist.
        if (textBoxList.Count > 0)
            EventSystem.current.SetSelectedGameObject(contain.GetChild(0).gameObject);
    }

    void Update () {
        if (EventSystem.current.currentSelectedGameObject != null && textBoxList.Count > 0)
        {
            //Si il y a le scroll view
            GUIManager.ScrollReposition(EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>(),contain.GetComponent<RectTransform>());
        }
        if(contain.childCount>0 && EventSystem.current.currentSelectedGameObject == null)
        {
            // Falls back to the first button when no index is stored or the stored one no longer
            // fits.
            if (selected != -1 && selected < contain.childCount)
            {
                EventSystem.current.SetSelectedGameObject(contain.GetChild(selected).gameObject);
            }
            else
                EventSystem.current.SetSelectedGameObject(contain.GetChild(0).gameObject);
        }

        GameObject panel3d = GameObject.Find("MainInventoryPanel");

        for (int i = 0; i < contain.childCount; i++)
        {
            if (EventSystem.current.currentSelectedGameObject == contain.GetChild(i).gameObject)
            {
                selected = i;
                // The child position is used directly as the inventory index; an index past the
                // item count is reset to 0, and an empty inventory clears the preview.
                if (selected < m_inventory.ItemCount)
                {
                    panel3d.GetComponent<UI3DView>().ItemToDisplay = m_inventory[selected].data;
                }
                else if (m_inventory.ItemCount > 0)
                {
                    selected = 0;
                    panel3d.GetComponent<UI3DView>().ItemToDisplay = m_inventory[selected].data;
                }
                else
                {
                    panel3d.GetComponent<UI3DView>().ItemToDisplay = null;
                }
            }
        }

        if (m_inventory.DisplayIsDirty)
            UpdateList();

        if (Input.GetButtonDown("Delete"))
            DropButton();
    }
    private void UpdateList()
    {
        // Destroy is deferred to the end of the frame, so the old buttons still count as children
        // until then.
        CleanUp();
        GameObject panel3d = GameObject.Find("MainInventoryPanel");
        if(m_inventory.ItemCount == 0)
        {
            panel3d.GetComponent<UI3DView>().ItemToDisplay = null;
        }
        else
        {
            for (int i = 0; i < m_inventory.ItemCount; i++)
            {
                if(i==0)
                {
                    panel3d.GetComponent<UI3DView>().ItemToDisplay = m_inventory[i].data;
                }

                if (m_inventory[i]!=null)
                {
                    AddNewTextBox(i);
                }
            }
            // The dirty flag is only cleared when the inventory has items.
            m_inventory.DisplayIsDirty = false;
        }
    }
    private void AddNewTextBox(int i)
    {
        GameObject go = Instantiate(textBoxPrefabs, contain);

        if (m_inventory[i].Equiped)
        {
            go.transform.Find("Equiped").GetComponent<Image>().color = Color.white;
        }
        else
        {
            go.transform.Find("Equiped").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        go.GetComponentInChildren<LocalisedText>().text = m_inventory[i].data.nom;
        // The listener takes no index: a click uses whatever selected holds at that moment.
        go.GetComponent<Button>().onClick.AddListener(() => UseButton());
        textBoxList.Add(go);
    }

    private void CleanUp()
    {
        for (int i = 0; i < contain.childCount; i++)
        {
            Destroy(contain.GetChild(i).gameObject);
        }
        textBoxList.Clear();
    }
    /// <summary>
    /// largue un objet
    /// </summary>
    public void DropButton()
    {
        if (selected != -1)
        {
            // selected keeps its old value after the rebuild.
            m_inventory.DropItemOnground(selected, Vector3.up,Vector3.zero);
            UpdateList();
        }
    }
    /// <summary>
    /// Utilise un objet
    /// </summary>
    public void UseButton()
    {
        if (selected != -1)
        {
            // Uses the item by name, with the inventory's own GameObject as the target.
            m_inventory.UseItem(m_inventory[selected].Name, m_inventory.gameObject);
        }
    }

}          //fin de scripte
