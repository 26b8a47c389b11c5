/*
 * Gives the player a binocular zoom through a first-person Cinemachine camera. Activate stops
 * movement, blocks the GUI, recentres the POV axes, saves the lens FOV, shows the filter and turns
 * on the camera. While active, Update eases a zoom amount toward a target that the Vertical axis
 * steers within 10 to 55. It subtracts that amount from the saved FOV and slows looking as the
 * zoom grows. Deactivate puts back the FOV, the look speeds and movement.
 */
using UnityEngine;
using Cinemachine;

public class SkillBinocular : MonoBehaviour, ISkill
{
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private CinemachineVirtualCamera firstPersonCamera;

    private bool isActive = false;

    [SerializeField]
    private GameObject BinocularFilter;

    [SerializeField]
    [Range(10f, 55f)]
    private float zoomedValue = 30f;

    [SerializeField]
    private float zoomingSpeed = 5f;

    [SerializeField]
    [Range(0f, 60f)]
    private float fovModifyingValue = 0f;

    private float saveFov = 0f;

    /// <summary>
    /// Taken from the first-person camera's children, inactive ones included, because that camera
    /// stays off until Activate.
    /// </summary>
    private CinemachinePOV cinePovFirstPErsonCamera;
    // Start is called before the first frame update

    void Start()
    {
        cinePovFirstPErsonCamera = firstPersonCamera.GetComponentInChildren<CinemachinePOV>(true);
    }

    #region Implements

    bool ISkill.IsActive
    {
        get { return isActive; }
    }

    Sprite ISkill.Sprite
    {
        get { return sprite; }
    }

    void ISkill.Activate()
    {

        PlayerManager.Instance.MoveControler.Stop();
        GUIManager.instance.IsBlocked = true;

        cinePovFirstPErsonCamera.m_VerticalAxis.Value = 0f;
        cinePovFirstPErsonCamera.m_VerticalAxis.m_InputAxisValue = 0f;

        cinePovFirstPErsonCamera.m_HorizontalAxis.Value = 0f;
        cinePovFirstPErsonCamera.m_HorizontalAxis.m_InputAxisValue = 0f;

        // Validate applies the zeroed axis values, so the view starts looking straight ahead.
        cinePovFirstPErsonCamera.m_VerticalAxis.Validate();
        cinePovFirstPErsonCamera.m_HorizontalAxis.Validate();
        
        isActive = true;
        BinocularFilter.SetActive(true);
        // Each use starts from a zoom target of 30, whatever target was set during the last use.
        zoomedValue = 30f;
        saveFov = firstPersonCamera.m_Lens.FieldOfView;
        firstPersonCamera.gameObject.SetActive(true);
    }

    void ISkill.Deactivate()
    {
        SkillManager.Instance.isCircleTemporaryDiabled = false;
        cinePovFirstPErsonCamera.m_HorizontalAxis.m_MaxSpeed = 100f;
        cinePovFirstPErsonCamera.m_VerticalAxis.m_MaxSpeed = 100f;
        PlayerManager.Instance.MoveControler.Move();
        firstPersonCamera.gameObject.SetActive(false);
        fovModifyingValue = 0f;
        firstPersonCamera.m_Lens.FieldOfView = saveFov;
        BinocularFilter.SetActive(false);
        isActive = false;
        GUIManager.instance.IsBlocked = false;
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            // Eases the zoom using a Lerp factor of deltaTime × speed. Example: with a saved FOV
            // of 60 and a target of 30, the FOV moves toward 30.
            fovModifyingValue = Mathf.Lerp(fovModifyingValue, zoomedValue, Time.deltaTime * zoomingSpeed);

            float newFOV = saveFov - fovModifyingValue;

            // A negative result is replaced by 1, which keeps the lens FOV positive.
            if(newFOV < 0f)
            {
                newFOV = 1f;
            }
            firstPersonCamera.m_Lens.FieldOfView = newFOV;

            zoomedValue = zoomedValue + Input.GetAxis("Vertical") * zoomingSpeed;

            // Look speed falls as the zoom grows: a target of 30 gives 100 − 51 = 49, and 55 gives
            // 6.5. The clamp below comes after this, so on that frame the speed uses the unclamped
            // target.
            cinePovFirstPErsonCamera.m_HorizontalAxis.m_MaxSpeed = 100f - zoomedValue * 1.7f;
            cinePovFirstPErsonCamera.m_VerticalAxis.m_MaxSpeed = 100f- zoomedValue * 1.7f;

            if(zoomedValue < 10f)
            {
                zoomedValue = 10f;
            }
            if (zoomedValue > 55f)
            {
                zoomedValue = 55f;
            }
        }
    }
}
