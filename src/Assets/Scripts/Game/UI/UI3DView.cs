/*
 * Shows the selected inventory item in a preview: a scene object named 3DViewObject takes its mesh
 * and materials, and two texts show its description plus value, weight and quantity. Setting
 * ItemToDisplay refreshes all of it at once. Update applies zoom each frame and, with a
 * controller, rotation from the camera axes, while mouse rotation comes from BeginDragOn3DView,
 * then DragOn3DView. Awake registers the label strings the texts read.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controle les interractions sur l'objet de l'inventaire, rottation, zoom etc...
/// </summary>
public class UI3DView : MonoBehaviour
{
    private ItemData itemToDisplay;
    private GameObject object3DView;
    private RawImage display3DView;
    /// <summary>
    /// Upper limit of the preview's uniform scale, used by Zoom and ZoomMore.
    /// </summary>
    float maxScale = 1000;
    #region Controls
    [SerializeField]private float zoomSpeed;
    [SerializeField]private float dragSpeed;
    private Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// Shared between Update and DragOn3DView: in controller mode DragOn3DView reuses the last
    /// stick direction.
    /// </summary>
    private Vector3 mouseDirection;
    #endregion


    #region DescriptionItem
    [SerializeField]private Text itemDescription;
    [SerializeField]private Text itemStats;
    #endregion


    private void Awake()
    {
        #region Localisation
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryItemDescriptionValue", "Valeur : ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryItemDescriptionValue", "Value : ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryItemDescriptionWeight", "Poids : ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryItemDescriptionWeight", "Weight : ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryItemDescriptionQuantity", "Quantité : ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryItemDescriptionQuantity", "Quantity : ");

        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais, "InventoryItemDescriptionNoSelection", "Aucun objet selectionné.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English, "InventoryItemDescriptionNoSelection", "Nothing selected.");
        #endregion
    }

    private void Start()
    {
        // GameObject.Find only returns active objects, so both must be active when Start runs.
        object3DView = GameObject.Find("3DViewObject");
        display3DView = GameObject.Find("3DViewDisplay").GetComponent<RawImage>();
    }

    private void Update()
    {
        Zoom();
        if (InputPerso.isJoystick())
        {
            mouseDirection = new Vector2(Input.GetAxis("CameraHorizontal"), Input.GetAxis("CameraVertical"));
            object3DView.transform.Rotate(Vector3.right, (-mouseDirection.y) * dragSpeed);
            object3DView.transform.Rotate(Vector3.up, (mouseDirection.x)*dragSpeed);
        }
    }
    public ItemData ItemToDisplay
    {
        get
        {
            return itemToDisplay;
        }

        set
        {
            this.itemToDisplay = value;
            UpdateView();
        }
    }

    private void UpdateView()
    {
        if(itemToDisplay)
        {
            if (object3DView)
            {
                object3DView.GetComponent<MeshFilter>().mesh = itemToDisplay.mesh;
                object3DView.GetComponent<MeshRenderer>().materials = itemToDisplay.materials;
            }
            if (itemDescription && itemStats)
            {
                itemDescription.text = itemToDisplay.description;
                // Quantity comes from the player's Inventory, looked up by the item's nom.
                int quantity = PlayerManager.Instance.gameObject.GetComponent<Inventory>().getItemByName(itemToDisplay.nom).quantity;
                // English example: price 12, weight 3 and two held give Value : 12, Weight : 3 and
                // Quantity : 2 on three lines.
                itemStats.text = LocalizationManager.getString("InventoryItemDescriptionValue")+itemToDisplay.price + "\n"+
                    LocalizationManager.getString("InventoryItemDescriptionWeight") + ItemToDisplay.weight + "\n"+
                    LocalizationManager.getString("InventoryItemDescriptionQuantity") + quantity;
            }
        }
        else
        {
            itemDescription.text = LocalizationManager.getString("InventoryItemDescriptionNoSelection");
            itemStats.text = LocalizationManager.getString("InventoryItemDescriptionValue") + "\n" +
                    LocalizationManager.getString("InventoryItemDescriptionWeight") + "\n" +
                    LocalizationManager.getString("InventoryItemDescriptionQuantity");
        }
    }

    public void BeginDragOn3DView()
    {
        startPosition = Input.mousePosition;
    }

    /// <summary>
    /// The direction is normalized, so each call turns by the same amount, scaled by dragSpeed,
    /// however far the mouse has moved.
    /// </summary>
    public void DragOn3DView()
    {
        if(!InputPerso.isJoystick())
            mouseDirection = (startPosition - Input.mousePosition).normalized;
        object3DView.transform.Rotate(Vector3.right, (-mouseDirection.y)*dragSpeed);
        object3DView.transform.Rotate(Vector3.up, (mouseDirection.x)*dragSpeed);
    }
    public void ZoomMore()
    {
        if (object3DView.transform.localScale.x + (Vector3.one * zoomSpeed).x < maxScale)
            object3DView.transform.localScale += (Vector3.one * zoomSpeed);
    }
    public void ZoomLess()
    {
        // This allows any positive scale, but Zoom in the next Update raises anything below 50
        // back to 50.
        if (object3DView.transform.localScale.x- (Vector3.one * zoomSpeed).x > 0)
            object3DView.transform.localScale -= (Vector3.one * zoomSpeed);
    }
    public void Zoom()
    {
        float amount;
        // Controller zoom uses the ShieldJoystick axis with its sign flipped and mouse zoom uses
        // the scroll wheel, both scaled by 0.15.
        if (InputPerso.isJoystick()) //Manette
            amount = -(Input.GetAxis("ShieldJoystick") * 0.15f);
        else //Clavier/Souris
            amount = Input.mouseScrollDelta.y * 0.15f;
        object3DView.transform.localScale += Vector3.one * amount * zoomSpeed;

        // Clamps to [50, maxScale], judged on x alone; with zoomSpeed 10 one scroll notch adds
        // 1.5, so 999 goes to 1000.5 and is cut back to 1000.
        if (object3DView.transform.localScale.x < 50)
            object3DView.transform.localScale = Vector3.one * 50;
        else if (object3DView.transform.localScale.x > maxScale)
            object3DView.transform.localScale = Vector3.one * maxScale;
    }

}
