/*
 * Third-person orbit camera driven from LateUpdate. Each frame it blends the extra position and
 * rotation offsets, orbits the target at a fixed distance from camera-stick input, then casts
 * collision rays. Rotation offsets come from the movement axes in UpdateOffsets, so movement input
 * tilts the view; position offsets come from outside through SetAddingPositionOffset. Both blends
 * move linearly from a recorded start to a new target over offsetReactionDuration. One instance is
 * kept in a static field, and any later copy destroys its own GameObject.
 */
using UnityEngine;

public class CameraControler : MonoBehaviour
{
    #region VARIABLES
    static CameraControler instance = null;
    #region SERIALIZED_FIELDS
    [SerializeField] private Vector2 speed;
    [SerializeField] public float distance;
    [SerializeField] private float verticalMin;
    [SerializeField] private float verticalMax;
    [SerializeField] private Vector3 initialPositionOffset;
    [SerializeField] private Vector3 initialRotationOffSet;
    /// <summary>
    /// Minimum change of a movement axis, relative to the last value kept, that counts as new
    /// input; smaller changes leave the rotation offset target unchanged.
    /// </summary>
    [SerializeField] private float offsetReactionMinMagnitude;
    [SerializeField] private float offsetReactionDuration;
    [SerializeField] private float offsetMagnitude;
    [SerializeField] private float collisionFShift;
    [SerializeField] private float collisionFRayLength;
    [SerializeField] private float collisionHRayLength;
    [SerializeField] private float collisionVRayLength;
    [SerializeField] private LayerMask collisionLayers;
    [SerializeField] private Transform target;
    #endregion
    /// <summary>
    /// Seconds since each blend started; the blend fraction is timer / offsetReactionDuration.
    /// </summary>
    private float addingPositionTimer;
    private float addingRotationTimer;
    // Last X and Last Y sent
    private float lastX;
    private float lastY;

    private Vector3 lastAddingPositionOffset = Vector3.zero;
    private Vector3 lastAddingRotationOffset = Vector3.zero;
    private Vector3 currentAddingPositionOffset = Vector3.zero;
    private Vector3 currentAddingRotationOffset = Vector3.zero;
    private Vector3 addingPositionOffset = Vector3.zero;
    private Vector3 addingRotationOffset = Vector3.zero;
    private Vector3 totalPositionOffset;
    private Vector3 totalRotationOffSet;

    private Vector3 relativeAngles = Vector3.zero;
    private Vector3 newEulerAngles;
    #endregion

    #region PROPERTIES
    public static CameraControler Instance { get { return instance; } }

    public Transform Target { set { target = value; } }
    #endregion

    #region METHODS
    #region PRIVATES
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Que ce passe t il après toutes les mises à Jour ?
    /// </summary>
    private void LateUpdate()
    {

        UpdateOffsets();

        UpdatePosition();

        UpdateCollisions();
    }

    private void UpdateOffsets()
    {
        float _x = Input.GetAxis("Horizontal");
        float _y = Input.GetAxis("Vertical");

        bool _changed = false;

        if (Mathf.Abs(_x - lastX) > offsetReactionMinMagnitude)
        {
            _changed = true;
            lastX = _x;
        }
        if (Mathf.Abs(_y - lastY) > offsetReactionMinMagnitude)
        {
            _changed = true;
            lastY = _y;
        }

        if (_changed)
        {
            // Forward input pitches by −lastY·offsetMagnitude and sideways input yaws by
            // lastX·offsetMagnitude. With offsetMagnitude 5 and full forward input, the target
            // offset is (−5, 0, 0).
            Vector3 _newAddingRotationOffset = new Vector3(-lastY * offsetMagnitude, lastX * offsetMagnitude);

            // Starting from the currently blended value keeps the rotation from jumping when the
            // target changes mid-blend.
            lastAddingRotationOffset = currentAddingRotationOffset;
            SetAddingRotationOffset(_newAddingRotationOffset);
        }
    }

    private void UpdatePosition()
    {
        // Vector3.Lerp clamps the fraction to 0–1, so once offsetReactionDuration has passed the
        // offsets stay at their targets.
        currentAddingPositionOffset = Vector3.Lerp(lastAddingPositionOffset, addingPositionOffset, addingPositionTimer / offsetReactionDuration);
        currentAddingRotationOffset = Vector3.Lerp(lastAddingRotationOffset, addingRotationOffset, addingRotationTimer / offsetReactionDuration);
        

        totalPositionOffset = initialPositionOffset + currentAddingPositionOffset;
        totalRotationOffSet = initialRotationOffSet + currentAddingRotationOffset;

        relativeAngles.x = -Input.GetAxis("CameraVertical") * speed.x;
        relativeAngles.y = Input.GetAxis("CameraHorizontal") * speed.y;

        // transform.eulerAngles still includes the rotation offset added at the end of the
        // previous frame.
        newEulerAngles = transform.eulerAngles + relativeAngles;
        newEulerAngles.x = MathLib.ClampAngle(newEulerAngles.x, verticalMin, verticalMax);
        // The orbit position is computed from the rotation without the offset, and the offset is
        // then added back to the rotation only. For example, with identity rotation, distance 5,
        // target (0,1,0) and position offset (0,2,0), the camera sits at (0,3,−5).
        transform.eulerAngles = newEulerAngles - totalRotationOffSet;
        transform.position = transform.rotation * new Vector3(0, 0, -this.distance) + target.position + totalPositionOffset;
        transform.eulerAngles += totalRotationOffSet;

        // Timers stop once they reach the duration, so they don't keep growing between offset
        // changes.
        if (addingPositionTimer < offsetReactionDuration)
        {
            addingPositionTimer += Time.deltaTime;
        }
        if (addingRotationTimer < offsetReactionDuration)
        {
            addingRotationTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Casts a forward ray that starts collisionFShift behind the camera, so it ends
    /// collisionFRayLength ahead, plus rays up, down, right and left, each half the vertical or
    /// horizontal length.
    /// </summary>
    private void UpdateCollisions()
    {
        Ray _fRay = new Ray(transform.position - transform.forward * collisionFShift, transform.forward);
        RaycastHit[] _fHits = Physics.RaycastAll(_fRay, collisionFRayLength + collisionFShift, collisionLayers);

        _fRay = new Ray(transform.position, transform.up);
        _fHits = Physics.RaycastAll(_fRay, collisionVRayLength / 2, collisionLayers);

        _fRay = new Ray(transform.position, -transform.up);
        _fHits = Physics.RaycastAll(_fRay, collisionVRayLength / 2, collisionLayers);

        _fRay = new Ray(transform.position, transform.right);
        _fHits = Physics.RaycastAll(_fRay, collisionHRayLength / 2, collisionLayers);

        _fRay = new Ray(transform.position, -transform.right);
        _fHits = Physics.RaycastAll(_fRay, collisionHRayLength / 2, collisionLayers);
    }
    #endregion

    #region PUBLICS
    /// <summary>
    /// Each new position offset starts blending from the current blended value and restarts the
    /// timer.
    /// </summary>
    public void SetAddingPositionOffset(Vector3 _addingPositionOffset)
    {
        lastAddingPositionOffset = currentAddingPositionOffset;
        addingPositionOffset = _addingPositionOffset;
        addingPositionTimer = 0;
    }
    /// <summary>
    /// Unlike the position setter, this does not record a start point; UpdateOffsets does that
    /// before calling it, while other callers blend from whatever start was last recorded.
    /// </summary>
    public void SetAddingRotationOffset(Vector3 _addingRotationOffset)
    {
        addingRotationOffset = _addingRotationOffset;
        addingRotationTimer = 0;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Draws the same extents the collision rays cover.
        Gizmos.DrawLine(transform.position - transform.forward * collisionFShift, transform.position + transform.forward * collisionFRayLength);
        Gizmos.DrawLine(transform.position - transform.right * collisionHRayLength / 2, transform.position + transform.right * collisionHRayLength / 2);
        Gizmos.DrawLine(transform.position - transform.up * collisionVRayLength / 2, transform.position + transform.up * collisionVRayLength / 2);
    }
    #endregion
    #endregion
}
