/*
 * Cycles through the menu panels from INVENTORY to SYSTEM with the MenuNext and MenuPrevious
 * buttons while any of them is open, wrapping at both ends. currentSelect is shared with
 * GUIManager, which sets it when it opens a panel. Each step hides all panels through GUIManager
 * and then shows the selected one.
 */
using UnityEngine;

public class MenuExplorer : MonoBehaviour
{
    [SerializeField] private Sprite fbselect;
    [SerializeField] private Sprite fbunselect;
    [SerializeField] private GameObject loadButton;

    public INTERFACE currentSelect;
    const INTERFACE lastInterface = INTERFACE.SYSTEM;

    public static MenuExplorer instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, leaving its GameObject in place.
            Destroy(this);
        }
    }

    // Use this for initialization
    void Start ()
    {
        currentSelect = INTERFACE.INVENTORY;   
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (MenuIsOpen())
        {
            if (Input.GetButtonDown("MenuNext"))
            {
                NextInterface();
            }
            else if (Input.GetButtonDown("MenuPrevious"))
            {
                PreviousInterface();
            }
        }
	}

    public void NextInterface()
    {
        if (currentSelect < lastInterface)
        {
            // Wraps around, e.g. Next from SYSTEM goes to INVENTORY and Previous from INVENTORY
            // goes to SYSTEM.
            currentSelect += 1;
        }
        else
        {
            currentSelect = INTERFACE.INVENTORY;
        }

        // HideEveryHUD resumes time and shows the HUD; ShowInterface then pauses again. If
        // isBlocked is set, ShowInterface does nothing and every panel stays hidden.
        GUIManager.instance.HideEveryHUD();
        GUIManager.instance.ShowInterface(currentSelect);
    }

    public void PreviousInterface()
    {
        if (currentSelect > INTERFACE.INVENTORY)
        {
            currentSelect -= 1;
        }
        else
        {
            currentSelect = lastInterface;
        }

        GUIManager.instance.HideEveryHUD();
        GUIManager.instance.ShowInterface(currentSelect);
    }

    bool MenuIsOpen()
    {
        // Inclusive bound, so every enum value from INVENTORY through SYSTEM is checked.
        for (INTERFACE i = INTERFACE.INVENTORY; i <= lastInterface; ++i)
        {
            if (GUIManager.instance.IsOpen(i))
            {
                return true;
            }
        }

        return false;
    }
}
