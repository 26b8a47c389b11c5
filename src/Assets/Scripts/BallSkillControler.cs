/*
 * Rolls a Rigidbody ball under player control. Each frame it resizes the free-look camera orbits,
 * turns the input axes into impulses relative to the camera's yaw, applies braking and start
 * boosts, and handles jumps and a charged roll. Ground contact comes from two places:
 * OnCollisionStay records the point and normal of layer 8 contacts and sets isGrounded, and
 * IsOnGround probes a sphere toward the last contact point. Update reads the flag and then clears
 * it at its end, so it only stays true while contact or the probe keeps renewing it.
 */
using UnityEngine;

public class BallSkillControler : MonoBehaviour
{
    public bool isEnabled = false;
    private bool isInBallMode = false;
    

    [SerializeField]
    private float speed;
    [SerializeField]
    private float jumpSpeed;
    [SerializeField]
    private float jumpForce;
    [SerializeField]
    private float airControl;
    [SerializeField]
    private float groundCheckRadius;
    [SerializeField]
    private float MaxSpeed;
    [SerializeField]
    private Vector3 groundCheckShift;
    [SerializeField]
    private LayerMask groundLayers;
    /// <summary>
    /// Copy of rb.velocity taken at the start of every Update, so the current speed can be watched
    /// in the inspector.
    /// </summary>
    [SerializeField]
    private Vector3 velocity;
    /// <summary>
    /// Distance from the ball's centre to the ground probe, measured along the direction of the
    /// last contact point.
    /// </summary>
    [SerializeField]
    private float rayonCercleAppro;

    /// <summary>
    /// Re-read from Camera.main on every frame, so the roll impulse always uses the current camera.
    /// </summary>
    private Transform cameraTransform = null;
    private Rigidbody rb = null;
    private bool isGrounded = false;
    private Vector3 normalFromGroundAtPointOfContact;
    public float averageSpeed = 0f;
    /// <summary>
    /// Last averageSpeed that was above 2. It keeps a recent fast value through slow frames, so
    /// OnCollisionStay can still see the speed after an impact has slowed the ball.
    /// </summary>
    public float SpeedBeforeCollision = 0f;
    public bool isRollCharging = false;
    public int chargeAdded = 0;
    /// <summary>
    /// Velocity saved when a roll charge starts, and given back when Shield is released.
    /// </summary>
    public Vector3 tempVelo;
    Vector3 positionContactPointOnSphere;

    [SerializeField]
    private float valueMinForSuperSlowing = 20f;
    [SerializeField]
    private float coeffRateSuperSlowing = 0.8f;
    [SerializeField]
    private float valueMaxForSuperStart = 5f;
    [SerializeField]
    private float coeffRateSuperStart = 1.1f;
    private Vector3 contactPoint = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        contactPoint = transform.position;
        isEnabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        // Sets wide camera orbits every frame while the ball is in use. The normal radii are put
        // back by SkillBall's Deactivate.
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[0].m_Radius = 3.57f;
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[1].m_Radius = 15f;
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[2].m_Radius = 8.29f;
        velocity = rb.velocity;
        cameraTransform = Camera.main.transform;
        float verticalMove = Input.GetAxis("Vertical");
        if (verticalMove != 0)
        {
            transform.RotateAround(Vector3.right, rb.velocity.magnitude * Time.deltaTime);
        }
        

        float currentAirControl = 1f;
        // The probe can only set isGrounded to true, never to false. A contact reported in
        // OnCollisionStay this frame also counts.
        bool isGrounDetectedByRaycast = IsOnGround();

        if (isGrounDetectedByRaycast)
        {
            isGrounded = true;
        }
        if(verticalMove < 0)
        {
            // Braking applies when either horizontal component is above the threshold, and it
            // scales both. Example with the default values 20 and 0.8: x=25 becomes 20 on this
            // frame, and the braking then stops because 20 is not above 20.
            if (Mathf.Abs(rb.velocity.x) > valueMinForSuperSlowing || Mathf.Abs(rb.velocity.z) > valueMinForSuperSlowing)
            {
                rb.velocity = new Vector3(rb.velocity.x * coeffRateSuperSlowing, rb.velocity.y,rb.velocity.z * coeffRateSuperSlowing);
            }
        }

        if(isGrounded && verticalMove > 0)
        {
            // Start boost applies only when both |x| and |z| are below 5, and it grows them by a
            // factor. Example with 1.1: 4 → 4.4 → 4.84 → 5.32, then the boost stops. A velocity of
            // exactly zero stays zero.
            if(Mathf.Abs(rb.velocity.x) < valueMaxForSuperStart)
            {
                if (Mathf.Abs(rb.velocity.z) < valueMaxForSuperStart)
                {
                    rb.velocity = new Vector3(rb.velocity.x * coeffRateSuperStart, rb.velocity.y, rb.velocity.z * coeffRateSuperStart);
                }
            }
        }

        // averageSpeed here still holds the previous frame's value. The ball is frozen as
        // kinematic so it holds still while charging.
        if (isGrounded && averageSpeed < 10 && Input.GetButtonDown("Shield"))
        {
            tempVelo = rb.velocity;
            rb.velocity = Vector3.zero;
            rb.isKinematic = true;
            isRollCharging = true;
            chargeAdded = 1;
        }
        if(isRollCharging && Input.GetButtonDown("Attack") && chargeAdded < 10)
        {
            // Charge starts at 1 and each Attack press adds 2 while it is below 10: 1, 3, 5, 7, 9,
            // 11. So the charge peaks at 11, which gives an impulse of 11 × 50 = 550 along the
            // camera's forward.
            chargeAdded = chargeAdded + 2;
        }

        if(isRollCharging && Input.GetButtonUp("Shield"))
        {
            rb.isKinematic = false;
            rb.velocity = tempVelo;
            // The saved velocity is restored first, so the charge impulse adds to the speed the
            // ball had before it was frozen.
            rb.AddForce(cameraTransform.forward * chargeAdded * 50, ForceMode.Impulse);
            isRollCharging = false;
            chargeAdded = 0;

        }

        if (!isGrounded)
        {
            currentAirControl = airControl;                     
        }

        // Raw axes in world space. A diagonal input can reach a magnitude of about 1.41.
        Vector3 direction = Vector3.right * Input.GetAxis("Horizontal") + Vector3.forward * Input.GetAxis("Vertical");
        if (direction.sqrMagnitude > 0.01f)
        {
            // Rotates the ball to face the camera's yaw, so that TransformDirection makes the
            // input relative to the camera. Below the threshold, the small raw direction is still
            // applied unrotated.
            transform.rotation = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up);
            direction = transform.TransformDirection(direction);
            transform.forward = direction;

        }

            rb.AddForce(direction, ForceMode.Impulse);
        // Mean of the absolute velocity components, vertical included. Example: (3, 0, 6) gives 3.
        averageSpeed = (Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y) + Mathf.Abs(rb.velocity.z)) / 3;
        if(averageSpeed > 2f)
        {
            SpeedBeforeCollision = averageSpeed;
        }
        if (isGrounded && Input.GetButtonDown("Jump"))
        {
            // Pushes along the last recorded ground normal, so a jump from a slope goes away from
            // the slope and not straight up.
            rb.AddForce(jumpForce * normalFromGroundAtPointOfContact * jumpSpeed);

        }

        // Ground state holds for one frame only, and the next contact or probe must set it again.
        isGrounded = false;

        if (Input.GetButtonDown("Activate"))
        {
            // Pressing Activate while in ball mode ends the skill that SkillManager has selected.
            SkillManager.Instance.SelectedSkill.Deactivate();
        }
    }

   

    /// <summary>
    /// Builds a unit vector from the centre toward the last contact point, places the probe
    /// rayonCercleAppro along it, and returns true if any collider on groundLayers overlaps a
    /// sphere of radius groundCheckRadius there.
    /// </summary>
    bool IsOnGround()
    {
        Vector3 direction = contactPoint - transform.position;
        float rayonDirection = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
        direction = direction / rayonDirection;
        positionContactPointOnSphere = transform.position + (direction * rayonCercleAppro);

      return Physics.OverlapSphere(positionContactPointOnSphere, groundCheckRadius, groundLayers).Length > 0 ;
    }

    private void OnCollisionStay(Collision collision)
    {
        // Only layer 8 counts as ground. The first contact point gives the normal and the point
        // that IsOnGround aims at.
        if (collision.gameObject.layer == 8)
        {
            normalFromGroundAtPointOfContact = collision.contacts[0].normal;
            contactPoint = collision.contacts[0].point;
            isGrounded = true;
        }
        // A ball that is still fast (last average speed above 7), touching a kinematic body, turns
        // physics on for every child of that body's parent. This lets a whole group of pieces fall
        // apart together.
        if(SpeedBeforeCollision > 7f)
        {
            if(collision.gameObject.GetComponent<Rigidbody>() != null)
            {
                if (collision.gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    Transform parent = collision.gameObject.transform.parent;
                    foreach (Transform child in parent)
                    {
                        child.GetComponent<Rigidbody>().isKinematic = false;
                    }
                }
            }
        }
    }
    private void OnDrawGizmos()
    {

        // Shows the ground probe: a line from the centre and the overlap sphere.
        Gizmos.color = Color.red;

        Gizmos.DrawLine(positionContactPointOnSphere, transform.position);

        Gizmos.DrawWireSphere(positionContactPointOnSphere, groundCheckRadius);
    }
}
