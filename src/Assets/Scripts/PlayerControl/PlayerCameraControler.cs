/*
 * Drives one persistent camera rig made of Cinemachine cameras under a mixing camera. Awake finds
 * the child cameras, the target group and the lock target by name, then registers the singleton.
 * Start needs PlayerManager.Instance to exist already, because it points every camera at the
 * player's fixed point. Lock mode is stored as the animator's "locked" bool. LockTarget sets it,
 * and FixedUpdate then eases the lock target toward the chosen transform. UnlockTarget clears it
 * and turns the free-look camera so the view carries on from where the locked camera was.
 */
using UnityEngine;
using Cinemachine;

public class PlayerCameraControler : MonoBehaviour 
{
    [SerializeField]
    private float lockLerpDuration;
    [SerializeField]
    private int defaultTargetIndex;
    // Static
    private static PlayerCameraControler instance = null;
    // Camera
    private CinemachineMixingCamera mixingCamera;
    private CinemachineFreeLook freeLook;
    private CinemachineVirtualCamera lockedLook;
    private CinemachineTargetGroup targetGroup;
    private CinemachineCollider cameraCollider;
    // Composant
    private Animator animator;
    // Target
    [SerializeField]
    private float defaultYAxisValue;
    private Transform defaultTarget;
    private Transform lockTarget;
    private Transform target;
    private DynamicVector3Lerp targetPositionDynamicLerp;

    // Getter/Setter
    public CinemachineMixingCamera MixingCamera 
    {
        get { return mixingCamera; }
    }

    public CinemachineFreeLook FreeLookCamera 
    {
        get { return freeLook; }
    }

    public CinemachineVirtualCamera LockedLookCamera 
    {
        get { return lockedLook; }
    }

    public static PlayerCameraControler Instance
    {
        get { return instance; }
    }

    // Initialisation
    private void Awake()
    {
        if (instance == null) 
        {
            animator = GetComponent<Animator>();
            // Children are found by exact name, so renaming "Mixing Camera" or the other objects
            // makes Find return null and the GetComponent call throw.
            mixingCamera = transform.Find("Mixing Camera").GetComponent<CinemachineMixingCamera>();
            freeLook = mixingCamera.transform.Find("Camera FreeLook").GetComponent<CinemachineFreeLook>();
            lockedLook = mixingCamera.transform.Find("Camera LockedLook").GetComponent<CinemachineVirtualCamera>();
            targetGroup = transform.Find("Target Group").GetComponent<CinemachineTargetGroup>();
            lockTarget = transform.Find("Lock Target");
            cameraCollider = mixingCamera.GetComponent<CinemachineCollider>();

            instance = this;
            // Only the first instance survives scene loads; any later copy destroys its whole
            // GameObject in the branch below.
            DontDestroyOnLoad(instance);
        } 
        else if (instance != this) 
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        SetDefaultTarget(PlayerManager.Instance.FixedPoint);

        // The lerp is created here in Start, so LockTarget and FixedUpdate depend on Start having
        // run before lock mode is used.
        targetPositionDynamicLerp = new DynamicVector3Lerp(lockLerpDuration, 0.01f, false);
        targetPositionDynamicLerp.UseConstantDuration = true;
    }

    // Change la target de base
    public void SetDefaultTarget(Transform _target)
    {
        defaultTarget = _target;
        freeLook.Follow = defaultTarget;
        freeLook.LookAt = defaultTarget;
        lockedLook.Follow = defaultTarget;
        // defaultTargetIndex picks which slot of the target group follows the player, so it must
        // be a valid index into m_Targets.
        targetGroup.m_Targets[defaultTargetIndex].target = defaultTarget;
        cameraCollider.m_OverridingLookAt = defaultTarget;
    }

    // Mise a jour
    private void FixedUpdate()
    {
        // Deplace la cible de verouillage
        if (OnLockMode) 
        {
            // Each physics step feeds the target's current position into the lerp and moves the
            // lock target to the lerp's value. The locked camera therefore follows a smoothed
            // point rather than the target itself.
            targetPositionDynamicLerp.Update(target.position, Time.fixedDeltaTime);
            lockTarget.position = targetPositionDynamicLerp.Value;
        }
    }

    private void Update()
    {
        // Met a jour si elle est en saut ou non
        animator.SetBool("jumping", !PlayerManager.Instance.MoveControler.IsGrounded);
    }

    // Verouille la camera sur une cible
    public void LockTarget(Transform _target)
    {
        if (_target != null) 
        {
            target = _target;
            // Only the first lock snaps the lock target and the lerp straight onto the target.
            // When a lock is already active, switching targets lets the lerp carry on from the old
            // point.
            if (!OnLockMode) 
            {
                lockTarget.position = target.position;
                targetPositionDynamicLerp.Value = target.position;
            }
            animator.SetBool("locked", true);
        }
    }

    // Enleve le verouillage
    public void UnlockTarget()
    {
        // Annule la reference locquee
        target = null;
        // Set les cameras en fonction de la position de la camera lockee
        if (OnLockMode) 
        {
            Vector3 headToLookedEnemy = lockedLook.transform.position - defaultTarget.position;
            Vector3 headToPlayer = freeLook.transform.position - defaultTarget.position;
            
            Vector2 headToLookedEnemy2D = new Vector2(headToLookedEnemy.x, headToLookedEnemy.z);
            Vector2 headToPlayer2D = new Vector2(headToPlayer.x, headToPlayer.z);

            // Only the horizontal (x, z) offsets from the player are compared. Their signed angle
            // becomes the free-look X axis value, and the Y axis resets to defaultYAxisValue, so
            // leaving lock mode starts the orbit at a known height.
            float angle = Vector2.SignedAngle(headToLookedEnemy2D, headToPlayer2D);
            freeLook.m_XAxis.Value = angle;
            freeLook.m_YAxis.Value = defaultYAxisValue;
        }
        // Met a jour l'animator
        animator.SetBool("locked", false);
    }

    // Getter
    public bool OnLockMode {
        // Lock state lives only in the animator, so anything that sets or clears "locked" there
        // also switches lock mode here.
        get { return animator.GetBool("locked"); }
    }

    // Getter
    public Transform LockedTarget 
    {
        get { return target; }
    }
}
