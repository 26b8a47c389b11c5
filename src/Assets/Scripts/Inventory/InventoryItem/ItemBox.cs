/*
 * UI button for one item: a click shows its ItemData in the UI3DView on the object named
 * MainInventoryPanel, which must exist when Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBox : MonoBehaviour
{
    ItemData m_data;
    Button m_button;

    UI3DView view;

    // Use this for initialization
    void Start()
    {
        view = GameObject.Find("MainInventoryPanel").GetComponent<UI3DView>();
        m_button = GetComponent<Button>();
        m_button.onClick.AddListener(OnButtonClick);
    }

    public ItemData data
    {
        get { return m_data; }
        set { m_data = value; }
    }

    void OnButtonClick()
    {
        view.ItemToDisplay = m_data;
    }
}
