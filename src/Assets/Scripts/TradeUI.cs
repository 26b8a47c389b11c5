/*
 * Runs a trade screen between the player and a non-player character's inventory. setPnjToManage
 * binds the character, and setupList fills two lists with TradingButton entries: the player's
 * items are marked for selling and the character's for buying. Selecting an entry calls
 * setObjectToCenter, which loads that item into the trade box at quantity 1. leClick changes the
 * quantity within the stock, and the validation button runs TradeObject, which moves items and
 * money and rebuilds both lists. Update keeps some UI element selected so keyboard or gamepad
 * navigation always has a target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// PLAYER : le joueur achète ce que le PNJ possède ; PNJ : le joueur vend au PNJ
public enum TARGET { PLAYER, PNJ }

public class TradeUI : MonoBehaviour {

    [SerializeField]
    private Transform PlayerInventoryList;
    [SerializeField]
    private Transform PNJInventoryList;
    [SerializeField]
    private GameObject textBoxPrefab;

    [SerializeField]
    private Transform tradeBox;

    [SerializeField]
    private Transform pnjName;

    /// <summary>
    /// Last element the EventSystem had selected, restored by Update whenever the selection is
    /// lost; null makes Update choose a default.
    /// </summary>
    private GameObject lastSelectedGameObject;
    /// <summary>
    /// Set by the first instance's Awake and used by TradingButton.OnSelect to reach this screen.
    /// </summary>
    public static TradeUI instance;
    private PNJManager pnjToManage;

    //To retrieve the first time
    private Inventory playerInventory;
    /// <summary>
    /// Assigned in setPnjToManage; playerInventory is instead fetched again from PlayerManager on
    /// every setupList call.
    /// </summary>
    private Inventory pnjInventory;
    private Text playerMoney;
    private Text pnjMoney;

    //to change
    private Text objName;
    private Text holderToChange;
    private int currentValue;
    private Item currentItem;
    /// <summary>
    /// Which side receives the item; set from the selected TradingButton in setObjectToCenter.
    /// </summary>
    private TARGET currentTarget;
    private Text maxValue;
    private Text description;
    private Button validation;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        } else
        {
            Destroy(gameObject);
        }
        // Looked up by child name here, replacing any value set in the Inspector.
        tradeBox = transform.Find("TradeBox");
        validation = tradeBox.Find("ValidationButton").GetComponent<Button>();
        validation.onClick.AddListener(delegate ()
        {
            TradeObject();
        });

        // The first Text with each name wins, and this call skips Text on inactive objects, so
        // these labels have to be active when Awake runs.
        foreach (Text txt in GetComponentsInChildren<Text>())
        {
            if (txt.name == "ObjectName" && objName == null)
            {
                objName = txt;
            }
            if (txt.name == "NumberHolder" && holderToChange == null)
            {
                holderToChange = txt;
            }
            if (txt.name == "TotalAvailable" && maxValue == null)
            {
                maxValue = txt;
            }
            if (txt.name == "Description" && description == null)
            {
                description = txt;
            }
            if (txt.name == "PNJMoney" && pnjMoney == null)
            {
                pnjMoney = txt;
            }
            if (txt.name == "PlayerMoney" && playerMoney == null)
            {
                playerMoney = txt;
            }
        }

        // Registers English and French text under the keys that TradeObject, setObjectToCenter and
        // leClick read back through getString.
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "PlayerNotEnoughtMoney", "You don't have enought money.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "PlayerNotEnoughtMoney", "Vous n'avez pas assez d'argent.");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "MerchantNotEnoughtMoney", "The merchant don't have enought money.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "MerchantNotEnoughtMoney", "Le marchant n'a pas assez d'argent.");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "TradeDescriptionBuy1", "Buy ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "TradeDescriptionBuy1", "Acheter ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "TradeDescriptionSell1", "Sell ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "TradeDescriptionSell1", "Vendre ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "TradeDescription2", " for ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "TradeDescription2", " pour ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "TradeAvailable", " available.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "TradeAvailable", " disponibles.");

    }

    private void OnEnable()
    {
        // With the EventSystem selection cleared, the next Update reselects
        // lastSelectedGameObject, or picks a default when that is null.
        EventSystem.current.SetSelectedGameObject(null);
    }

    private void Update()
    {
        // Default order: first entry of the player's list, else first entry of the character's
        // list, else the validation button.
        if (lastSelectedGameObject == null)
        {
            if (PlayerInventoryList.childCount > 0)
            {
                lastSelectedGameObject = PlayerInventoryList.GetChild(0).gameObject;
            } else if (PNJInventoryList.childCount > 0)
            {
                lastSelectedGameObject = PNJInventoryList.GetChild(0).gameObject;
            } else
            {
                lastSelectedGameObject = validation.gameObject;
            }
        }
        if (EventSystem.current != null)
        {
            // An empty selection, as after a click on blank space, is replaced by the remembered
            // element; otherwise the current one is remembered.
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
            }
            else
            {
                lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
            }
        }
    }

    /// <summary>
    /// Has to run before any entry is selected, since setObjectToCenter and TradeObject read
    /// pnjInventory; setupList also loads playerInventory.
    /// </summary>
    public void setPnjToManage (PNJManager pnj)
    {
        pnjToManage = pnj;
        pnjInventory = pnjToManage.GetComponent<Inventory>();
        setupList();
    }

    private void TradeObject()
    {
        // Price is per unit, so 3 units at price 5 give 15.
        int totalValue = currentValue * currentItem.Price;
        if (currentTarget == TARGET.PLAYER)
        {
            // Money is checked before SubItem, so a trade the buyer cannot afford removes no
            // items.
            if (playerInventory.Money >= totalValue)
            {
                // Items are added to the player and money changes hands only when SubItem reports
                // success.
                if (pnjInventory.SubItem(currentItem.Name, currentValue))
                {
                    playerInventory.AddItem(currentItem.Name, currentValue);
                    playerInventory.Money -= totalValue;
                    pnjInventory.Money += totalValue;
                    // After a trade the quantity resets to 1, the lists are rebuilt with new
                    // counts, and leClick(0) rewrites the description for one unit without
                    // changing the value.
                    currentValue = 1;
                    setupList();
                    leClick(0);
                }
                else
                {
                    Debug.Log("Error Deleting item.");
                }
            } else
            {
                NotificationSystem.instance.Notify(LocalizationManager.getString("PlayerNotEnoughtMoney"));
            }
        }
        else if (currentTarget == TARGET.PNJ)
        {
            if (pnjInventory.Money >= totalValue)
            {
                if (playerInventory.SubItem(currentItem.Name, currentValue))
                {
                    pnjInventory.AddItem(currentItem.Name, currentValue);
                    playerInventory.Money += totalValue;
                    pnjInventory.Money -= totalValue;
                    currentValue = 1;
                    setupList();
                    leClick(0);

                }
                else
                {
                    Debug.Log("Error Deleting item.");
                }
            }
            else
            {
                NotificationSystem.instance.Notify(LocalizationManager.getString("MerchantNotEnoughtMoney"));
            }

        }
        else
        {
            Debug.LogError("Bad Target on TradeUI");
        }
        // The rebuilt lists destroy the old buttons, so clearing this lets Update choose a fresh
        // default; it also runs after a failed trade.
        lastSelectedGameObject = null;

    }

    /// <summary>
    /// Called by TradingButton.OnSelect. For a buy the item comes from the character's inventory,
    /// and for a sell it comes from the player's. With price 5 and the starting quantity 1, the
    /// description reads "Buy 1 for 5" followed by the money name, with "(5/u)" on a second line.
    /// </summary>
    public void setObjectToCenter(TARGET t, string itemName)
    {
        currentTarget = t;
        tradeBox.gameObject.SetActive(true);
        currentValue = 1;

        if (currentTarget == TARGET.PLAYER)
        {
            currentItem = pnjInventory.getItemByName(itemName);
            description.text = LocalizationManager.getString("TradeDescriptionBuy1") + currentValue + LocalizationManager.getString("TradeDescription2") + (currentValue * currentItem.Price) + Globals.MONEY_NAME + "\n" + "(" + currentItem.Price + "/u)";
            validation.GetComponentInChildren<Text>().text = LocalizationManager.getString("TradeDescriptionBuy1");
        }
        if (currentTarget == TARGET.PNJ)
        {
            currentItem = playerInventory.getItemByName(itemName);
            description.text = LocalizationManager.getString("TradeDescriptionSell1") + currentValue + LocalizationManager.getString("TradeDescription2") + (currentValue * currentItem.Price) + Globals.MONEY_NAME + "\n" + "(" + currentItem.Price + "/u)";
            validation.GetComponentInChildren<Text>().text = LocalizationManager.getString("TradeDescriptionSell1");
        }

        objName.text = currentItem.Name;
        // Shows the item's stock in its owner's inventory, the upper bound that leClick enforces.
        maxValue.text = (currentItem.quantity).ToString() + LocalizationManager.getString("TradeAvailable");
        holderToChange.text = currentValue.ToString();
    }

    private void setupList()
    {
        playerInventory = PlayerManager.Instance.GetComponent<Inventory>();

        if (PlayerInventoryList != null && playerInventory != null)
        {

            playerMoney.text = playerInventory.Money + Globals.MONEY_NAME;

            //cleaning
            for (int i = 0; i < PlayerInventoryList.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during this loop and every old entry is removed.
                Destroy(PlayerInventoryList.GetChild(i).gameObject);
            }

            for (int i = 0; i < playerInventory.ItemCount; i++)
            {
                var go = Instantiate(textBoxPrefab, PlayerInventoryList);
                TradingButton tb = go.GetComponent<TradingButton>();
                // The player's items are marked TARGET.PNJ, so selecting one sets up a sale.
                tb.target = TARGET.PNJ;
                tb.ToDisplay = playerInventory[i];
                go.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    // Clicking an entry moves the selection to the first Button found under the
                    // trade box, so navigation continues inside it.
                    EventSystem.current.SetSelectedGameObject(tradeBox.GetComponentsInChildren<Button>()[0].gameObject);
                });
            }
        }

        if (PNJInventoryList != null && pnjToManage != null)
        {
            pnjName.GetComponent<Text>().text = pnjToManage.name;
            pnjMoney.text = pnjInventory.Money + Globals.MONEY_NAME;

            //cleaning
            for (int i = 0; i < PNJInventoryList.childCount; i++)
            {
                Destroy(PNJInventoryList.GetChild(i).gameObject);
            }

            for (int i = 0; i < pnjInventory.ItemCount; i++)
            {
                var go = Instantiate(textBoxPrefab, PNJInventoryList);
                TradingButton tb = go.GetComponent<TradingButton>();
                // The character's items are marked TARGET.PLAYER, so selecting one sets up a
                // purchase.
                tb.target = TARGET.PLAYER;
                tb.ToDisplay = pnjInventory[i];
                go.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    EventSystem.current.SetSelectedGameObject(tradeBox.GetComponentsInChildren<Button>()[0].gameObject);
                });

            }
        }
        
    }

    /// <summary>
    /// Applies the change, then undoes it if the quantity leaves the range 1 to the item's stock.
    /// With stock 3 and quantity 3, leClick(1) tries 4 and goes back to 3; from quantity 1,
    /// leClick(-1) tries 0 and stays at 1. leClick(0) only refreshes the text. Does nothing before
    /// Awake has found the quantity label.
    /// </summary>
    public void leClick(int valueToAdd)
    {
        if (holderToChange != null)
        {
            currentValue += valueToAdd;

            if (currentItem.quantity >= currentValue && currentValue > 0)
            {
                if (currentTarget == TARGET.PLAYER)
                {
                    description.text = (LocalizationManager.getString("TradeDescriptionBuy1") + currentValue + LocalizationManager.getString("TradeDescription2") + (currentValue * currentItem.Price) + Globals.MONEY_NAME + "\n" + "(" + currentItem.Price + "/u)");
                }
                else
                {
                    description.text = (LocalizationManager.getString("TradeDescriptionSell1") + currentValue + LocalizationManager.getString("TradeDescription2") + (currentValue * currentItem.Price) + Globals.MONEY_NAME + "\n" + "(" + currentItem.Price + "/u)");
                }
                holderToChange.text = currentValue.ToString();
            }
            else
            {
                currentValue -= valueToAdd;
            }


        }
    }
}

/// <summary>
/// One list entry; selecting it, by click or by navigation, previews its item in the trade box.
/// </summary>
public class TradingButton : MonoBehaviour, ISelectHandler 
{
    public TARGET target;
    /// <summary>
    /// Only the item name is kept, and setObjectToCenter looks the item up again by that name.
    /// </summary>
    private string toDisplay;
    [SerializeField]
    private Text name, quantity, value;

    public Item ToDisplay
    {
        set
        {
            // Write-only property that stores the name and fills the three labels; appending
            // string.Empty turns the numbers into text.
            this.toDisplay = value.Name;
            this.name.text = value.Name;
            this.quantity.text = value.quantity + string.Empty;
            this.value.text = value.Price + string.Empty;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Fires whenever the EventSystem selects this entry, so moving through the list updates
        // the trade box at each step.
        TradeUI.instance.setObjectToCenter(target, this.toDisplay);
    }
}
