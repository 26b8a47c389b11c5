/*
 * Shows a zoomable, draggable map sprite for the current scene inside its parent Image and marks
 * the player on it. OnEnable picks the sprite and the world extent by scene name. Each Update
 * reads the scroll wheel and movement axes, keeps the zoom only while the map stays larger than
 * the frame in both directions, and clamps the offset. It then places the player marker by scaling
 * the player's x and z by displayed size over world extent. BeginDrag and Drag pan the map with
 * the mouse, using the same clamp.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldMapDisplay : MonoBehaviour
{
    // position when the mouse drag starts
    private Vector3 startPosition;
    /// <summary>
    /// Image offset at the last drag step; Drag resets it and startPosition on each call, so every
    /// delta is measured from the previous call.
    /// </summary>
    private Vector2 startRectPosition;
    [SerializeField]
    private Image image;

    /// <summary>
    /// World-space width (x) and depth (z) that the whole sprite represents; y is read only by the
    /// gizmo.
    /// </summary>
    [SerializeField]
    Vector3 sizeMapRelativeInWorld = new Vector3(10,10,1);
    [SerializeField]
    private Sprite WorldMapSprite;
    [SerializeField]
    private bool DisplayGizmoWorld;

    [SerializeField]
    Vector3 sizeMapRelativeInPyramid = new Vector3(10, 10, 1);
    [SerializeField]
    private Sprite PyramideSprite;
    [SerializeField]
    private bool DisplayGizmoPyramid;

    [SerializeField]
    Vector3 sizeMapRelativeInDonjon2 = new Vector3(10, 10, 1);
    [SerializeField]
    private Sprite Donjon2Sprite;
    [SerializeField]
    private bool DisplayGizmoDonjon2;

    /// <summary>
    /// Extent of the active map, copied in OnEnable from one of the three per-scene fields.
    /// </summary>
    private Vector3 sizeMapRelative;

    [SerializeField] 
    private RectTransform playerPosition;

    private Rect mapRect;
    private float zoomFactor = 1.0f;

    void Start()
    {
        Vector2 screenCenter;
        screenCenter = new Vector2();
        // Screen sizes are integers, so the division truncates: a 1921-pixel width gives 960.
        screenCenter.x = Screen.width / 2;
        screenCenter.y = Screen.height / 2;
        image.rectTransform.anchoredPosition = screenCenter;
    }
    void OnEnable()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Pyramide":
                image.sprite = PyramideSprite;
                sizeMapRelative = sizeMapRelativeInPyramid;
                break;
            case "Donjon2":
                image.sprite = Donjon2Sprite;
                sizeMapRelative = sizeMapRelativeInDonjon2;
                break;
            default:
                image.sprite = WorldMapSprite;
                sizeMapRelative = sizeMapRelativeInWorld;
                break;
        }
    }
    void Update()
    {
        mapRect = image.transform.parent.GetComponent<Image>().rectTransform.rect;
        mapRect.x = image.transform.parent.GetComponent<Image>().rectTransform.anchoredPosition.x;
        mapRect.
        y = image.transform.parent.GetComponent<Image>().rectTransform.anchoredPosition.y;

        float scroll = Input.mouseScrollDelta.y;
        // One wheel notch of 1 changes the zoom by 1/30, about 0.033.
        zoomFactor += scroll / 30;

        Vector3 position = image.rectTransform.anchoredPosition;

        // Full axis input moves the map 2 units per frame, opposite to the input direction.
        position.x -= Input.GetAxis("Horizontal") * 2f;
        position.y -= Input.GetAxis("Vertical") * 2f;

        Rect newPos = new Rect(position.x, position.y, (image.sprite.textureRect.width * zoomFactor), (image.sprite.textureRect.height * zoomFactor));
        // If the zoomed map would not exceed the frame in both width and height, the scroll is
        // undone, and that frame's axis movement is dropped too, since only CalculateUvRect
        // applies the position. For example, a 1024-pixel texture at zoom 0.75 gives 768, which is
        // below an 800-wide frame, so the zoom reverts.
        if (newPos.width > mapRect.width && newPos.height > mapRect.height)
            CalculateUvRect(new Vector2(newPos.x, newPos.y));
        else
            zoomFactor -= scroll / 30;

        // Maps world x and z to marker x and y: with a displayed width of 2048 and a world extent
        // of 100, x = 50 puts the marker at 1024, and the world origin lands at anchored position
        // zero.
        playerPosition.anchoredPosition = new Vector2((PlayerManager.Instance.transform.position.x * newPos.width/sizeMapRelative.x), PlayerManager.Instance.transform.position.z * newPos.height / sizeMapRelative.z );
    }

    public void BeginDrag()
    {
        startPosition = Input.mousePosition;
        startRectPosition = new Vector2(image.rectTransform.anchoredPosition.x, image.rectTransform.anchoredPosition.y);
    }

    public void Drag()
    {
        // Mouse motion is amplified by 1.3, so a 100-pixel move shifts the map 130 units.
        var stateChange = (Vector2)(Input.mousePosition - startPosition);
        Vector2 newPosition;


        newPosition = new Vector2();
        newPosition.x = startRectPosition.x + stateChange.x * 1.3f;
        newPosition.y = startRectPosition.y + stateChange.y * 1.3f;

        mapRect = image.transform.parent.GetComponent<Image>().rectTransform.rect;
        mapRect.x = image.transform.parent.GetComponent<Image>().rectTransform.anchoredPosition.x;
        mapRect.y = image.transform.parent.GetComponent<Image>().rectTransform.anchoredPosition.y;


        // The offset is limited to plus or minus half of image size minus frame size, so a
        // 2048-wide image in an 800-wide frame stays within ±624.
        if (newPosition.x > (image.rectTransform.rect.width / 2) - (mapRect.width / 2))
        {
            newPosition.x = (image.rectTransform.rect.width / 2) - (mapRect.width / 2);
        }
        if (newPosition.x < -((image.rectTransform.rect.width / 2) - (mapRect.width / 2)))
        {
            newPosition.x = -((image.rectTransform.rect.width / 2) - (mapRect.width / 2));
        }
        if (newPosition.y > (image.rectTransform.rect.height / 2) - (mapRect.height / 2))
        {
            newPosition.y = (image.rectTransform.rect.height / 2) - (mapRect.height / 2);
        }
        if (newPosition.y < -((image.rectTransform.rect.height / 2) - (mapRect.height / 2)))
        {
            newPosition.y = -((image.rectTransform.rect.height / 2) - (mapRect.height / 2));
        }
        image.rectTransform.anchoredPosition = newPosition;

        // Resetting the start point makes the next delta relative to the clamped position, so
        // reversing a drag past an edge moves the map at once.
        startPosition = Input.mousePosition;
        startRectPosition = new Vector2(image.rectTransform.anchoredPosition.x, image.rectTransform.anchoredPosition.y);

    }

    private void CalculateUvRect(Vector2 position)
    {
        Vector2 newUv = new Vector2(image.sprite.textureRect.width * zoomFactor, image.sprite.textureRect.height * zoomFactor);

        // The new size is applied before clamping, so the bounds below use the zoomed rect.
        image.rectTransform.sizeDelta = newUv;

        if (position.x > (image.rectTransform.rect.width / 2) - (mapRect.width / 2))
        {
            position.x = (image.rectTransform.rect.width / 2) - (mapRect.width / 2);
        }
        if (position.x < -((image.rectTransform.rect.width / 2) - (mapRect.width / 2)))
        {
            position.x = -((image.rectTransform.rect.width / 2) - (mapRect.width / 2));
        }
        if (position.y > (image.rectTransform.rect.height / 2) - (mapRect.height / 2))
        {
            position.y = (image.rectTransform.rect.height / 2) - (mapRect.height / 2);
        }
        if (position.y < -((image.rectTransform.rect.height / 2) - (mapRect.height / 2)))
        {
            position.y = -((image.rectTransform.rect.height / 2) - (mapRect.height / 2));
        }
        image.rectTransform.anchoredPosition = new Vector3(position.x, position.y, 0f);
    }
    private void OnDrawGizmosSelected()
    {
        // Forces the active extent to height 1 before drawing it as a black slab at the world
        // origin; red cubes show any per-scene extents toggled on.
        sizeMapRelative.y = 1;
        Gizmos.color = Color.black;
        Gizmos.DrawCube(Vector3.zero, sizeMapRelative);
        if (DisplayGizmoWorld == true)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(Vector3.zero, sizeMapRelativeInWorld);
        }
        if (DisplayGizmoPyramid == true)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(Vector3.zero, sizeMapRelativeInPyramid);
        }
        if (DisplayGizmoDonjon2 == true)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(Vector3.zero, sizeMapRelativeInDonjon2);
        }
    }
}
