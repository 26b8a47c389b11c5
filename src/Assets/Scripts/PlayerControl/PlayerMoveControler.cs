/*
 * Moves the player. FixedUpdate turns the body toward the locked enemy or along camera-relative
 * input. Update checks the ground and chooses between animator root motion on the ground and
 * direct rigidbody velocity in the air; it also handles jumps and lock-mode dashes. On the ground
 * the "speed" and "strafe" animator floats drive root motion. While jumping or airborne, root
 * motion is off and velocity is written every frame, with a stronger pull while falling and extra
 * lift while Jump is held. Stop and Move gate all this input, and the fight controller's CanShield
 * flag also blocks movement.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerMoveControler : MonoBehaviour {

    [SerializeField]
    private float jumpForce;
    [SerializeField]
    private float jumpAddingForceFactor;
    [SerializeField]
    private float jumpAddingForceDuration;
    [SerializeField]
    private float jumpingDuration;
    // Move
    [SerializeField]
    private float airForce;
    [SerializeField]
    private float fallingGravityScale;
    // Collision
    [SerializeField]
    private float groundCheckRadius;
    [SerializeField]
    private float onJumpGroundCheckRadius;
    //dash
    [SerializeField]
    private float dashCouldown;
    [SerializeField]
    private Vector3 groundCheckShift;
    [SerializeField]
    private Vector3 onJumpGroundCheckShift;
    [SerializeField]
    private LayerMask groundLayers;
    // Audio
    private AudioSource audioSource_dash;
    private AudioSource audioSource_Fall;
    private AudioSource audioSource_jump;
    public AudioClip audioClip_jump1;
    public AudioClip audioClip_jump2;
    public AudioClip audioClip_jump3;
    // Composants
    private Animator animator;
    private Rigidbody rb;
    // Etats
    private bool move;
    private bool grounded;
    private bool jumping;
    private bool jumpAddingForce;
    private DynamicLerp speed;
    private DynamicLerp strafe;
    // Timer
    private float jumpAddingForceTimer;
    private float jumpingTimer;
    private float Rand;
    private float dashTimer;

    void Start()
    {
        // Audio sources come from fixed child indices: the ninth child, then its fourth to sixth
        // children. Reordering the hierarchy changes which sound is used, or makes GetComponent
        // fail.
        audioSource_dash = transform.GetChild(8).GetChild(5).GetComponent<AudioSource>();
        audioSource_Fall = transform.GetChild(8).GetChild(4).GetComponent<AudioSource>();
        audioSource_jump = transform.GetChild(8).GetChild(3).GetComponent<AudioSource>();

        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();

        speed = new DynamicLerp(0.2f, 0.01f, false);
        strafe = new DynamicLerp(0.2f, 0.01f, false);

        move = true;
        grounded = false;
        jumping = false;
        jumpAddingForce = false;
        jumpingTimer = jumpingDuration;
        jumpAddingForceTimer = jumpAddingForceDuration;
        // A value of zero or less means a dash is available at once.
        dashTimer = -1;

    }

    private void FixedUpdate()
    {
        // Orientation du joueur (lock ou mouvement)
        if (PlayerCameraControler.Instance.OnLockMode && !animator.GetBool("dead"))
        {
            // Flattened to the horizontal plane so the player only turns about the vertical axis.
            // LockedTarget must be non-null whenever the animator reports lock mode.
            Vector3 lookDir = PlayerCameraControler.Instance.LockedTarget.position - transform.position;
            lookDir.y = 0;
            transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
        }
        else if (PlayerManager.Instance.FightControler.CanShield && move && !animator.GetBool("dead"))
        {
            Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // An sqrMagnitude of 0.01 equals a magnitude of 0.1, so stick input smaller than that
            // keeps the current facing.
            if (movement.sqrMagnitude > 0.01f)
            {
                // Change la roration du joueur en fonction de la camera
                transform.rotation = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up);

                // First aligns the player with the camera's yaw, then turns the input into a world
                // direction from that rotation and faces it. For example, pushing right while the
                // camera looks along +z faces the player along +x.
                movement = transform.TransformDirection(movement);
                transform.forward = movement;
            }
        }
    }

    void Update()
    {
        if (!animator.GetBool("dead")) 
        {
            // Verification et mise a jour de l'etat "on ground"
            grounded = IsOnGround();

            // Compares against last frame's animator value before it is overwritten below, so the
            // landing sound plays once, on the frame the player touches ground.
            if(!animator.GetBool("onGround") && grounded) {
                audioSource_Fall.Play();
            }

            animator.SetBool("onGround", grounded);
            // Verification si le joueur est sur le sol ou en l'air
            // Desactive le root motion
            if (!jumping && !grounded)
            {
                // Root motion turns off whenever the player is airborne outside a jump, so walking
                // off a ledge is handled by the air branch below.
                animator.applyRootMotion = false;
            }
            // Active le root motion
            if (!jumping && grounded && !animator.applyRootMotion)
            {
                animator.applyRootMotion = true;
            }
            // On ground
            if (PlayerManager.Instance.FightControler.CanShield && grounded && move && !jumping && animator.applyRootMotion)
            {
                // Movement
                if (PlayerCameraControler.Instance.OnLockMode ||
                    animator.GetBool("leverPull"))
                {
                    // In lock mode or while pulling a lever, vertical input drives speed and
                    // horizontal input drives strafe separately. Otherwise the stick's magnitude
                    // drives speed and strafe eases to zero, because FixedUpdate already turns the
                    // body toward the input.
                    speed.Update(Input.GetAxis("Vertical"));
                    strafe.Update(Input.GetAxis("Horizontal"));
                    animator.SetFloat("speed", speed.Value);
                    animator.SetFloat("strafe", strafe.Value);
                }
                else
                {
                    speed.Update(new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).magnitude);
                    strafe.Update(0);
                    animator.SetFloat("speed", speed.Value);
                    animator.SetFloat("strafe", strafe.Value);
                }

                // While the EnemyLocker is in lock mode, Jump becomes a dash instead of a jump. A
                // direction shorter than 0.1 plays no dash but still starts the cooldown.
                if (PlayerManager.Instance.EnemyLocker.OnLockMode)
                {
                    if(Input.GetButtonDown("Jump") && dashTimer <= 0)
                    {
                        Vector2 dir = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                        if(dir.magnitude > 0.1f)
                        {
                            dir.Normalize();
                            animator.SetFloat("dashHorizontal", dir.x);
                            animator.SetFloat("dashVertical", dir.y);
                            animator.SetTrigger("dash");
                            audioSource_dash.Play();
                        }
                        dashTimer = dashCouldown;
                    }

                } // jump
                else if (Input.GetButtonDown("Jump")) {
                    // Start jumping
                    Play_Jump();
                    jumpingTimer = 0;
                    jumpAddingForceTimer = 0;
                    jumping = true;
                    jumpAddingForce = true;
                    animator.SetTrigger("jump");
                    animator.applyRootMotion = false;
                    // Root motion is disabled before the impulse so the animator does not override
                    // the upward velocity. AddRelativeForce pushes along the player's local up.
                    rb.AddRelativeForce(Vector3.up * jumpForce, ForceMode.Impulse);
                }

                // The cooldown only counts down on frames where the player is grounded and free to
                // move, so time in the air or while blocked does not shorten it.
                if(dashTimer > 0)
                {
                    dashTimer -= Time.deltaTime;
                }
            }
            else
            {
                speed.Update(0);
                strafe.Update(0);
                animator.SetFloat("speed", speed.Value);
                animator.SetFloat("strafe", strafe.Value);

                // Movement on the air
                if (!animator.applyRootMotion)
                {
                    Vector3 velocity = rb.velocity;
                    // Air movement
                    float relativeMagnitude = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).magnitude;
                    relativeMagnitude = Mathf.Clamp(relativeMagnitude, 0, 1);
                    // Horizontal velocity is rebuilt from input every air frame, so no horizontal
                    // momentum is kept. The player drifts along its current facing at up to
                    // airForce.
                    velocity.x = 0;
                    velocity.z = 0;
                    velocity += transform.forward * relativeMagnitude * airForce;
                    // Gravity modifier if player is falling
                    if (velocity.y < 0)
                    {
                        // Adds (fallingGravityScale - 1) times gravity per second while falling.
                        // With a scale of 2 and gravity -9.81, an extra -9.81 is added to vertical
                        // speed for each second of fall.
                        velocity.y += Physics.gravity.y * (fallingGravityScale - 1) * Time.deltaTime;
                    }
                    // Jump adding force
                    if (jumpAddingForce && jumpAddingForceTimer < jumpAddingForceDuration)
                    {
                        jumpAddingForceTimer += Time.deltaTime;
                        if (Input.GetButton("Jump"))
                        {
                            // Holding Jump for the full jumpAddingForceDuration adds about
                            // jumpForce × jumpAddingForceFactor in total; for example, jumpForce
                            // 10 and factor 0.5 add up to 5. Releasing Jump early ends the boost
                            // for this jump.
                            velocity.y += (jumpForce / jumpAddingForceDuration) * jumpAddingForceFactor * Time.deltaTime;
                        }
                        else
                        {
                            jumpAddingForce = false;
                        }
                    }
                    // Jumping end
                    if (jumping && jumpingTimer < jumpingDuration)
                    {
                        jumpingTimer += Time.deltaTime;
                        if (jumpingTimer >= jumpingDuration)
                        {
                            // Once jumpingDuration has passed, jumping clears, and the ground
                            // checks above can hand control back to root motion on landing.
                            jumping = false;
                        }
                    }
                    // Written back every air frame, so this value replaces the velocity the
                    // physics step produced in between.
                    rb.velocity = velocity;
                }

            }
        }
    }

    // Annule le mouvement
    public void Stop()
    {
        move = false;
    }

    // Autorise le mouvement
    public void Move()
    {
        move = true;
    }

    // Fait tomber le joueur brutalement
    private void Fall()
    {
        jumping = false;
        jumpAddingForce = false;
        animator.applyRootMotion = true;
    }

    // Getter
    public bool IsGrounded
    {
        get { return grounded; }
    }

    // Verification si on est sur le sol
    private bool IsOnGround()
    {
        // Tries the first sphere and falls back to the second, so contact in either one counts as
        // grounded. Trigger colliders are ignored.
        bool result = Physics.OverlapSphere(transform.position + groundCheckShift, groundCheckRadius, groundLayers, QueryTriggerInteraction.Ignore).Length > 0;
        if (!result)
        {
            result = Physics.OverlapSphere(transform.position + onJumpGroundCheckShift, onJumpGroundCheckRadius, groundLayers, QueryTriggerInteraction.Ignore).Length > 0;
        }
        return result;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + groundCheckShift, groundCheckRadius);
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + onJumpGroundCheckShift, onJumpGroundCheckRadius);
    }

    private void Play_Jump() {
        // Random.Range with int arguments excludes the maximum, so the result is 0, 1 or 2 and one
        // of the three jump clips plays. The value is stored in a float but compared exactly,
        // which works for these whole numbers.
        Rand = Random.Range(0,3);
        if(Rand == 0) {
            audioSource_jump.clip = audioClip_jump1;
            audioSource_jump.Play();
        } else if(Rand == 1) {
            audioSource_jump.clip = audioClip_jump2;
            audioSource_jump.Play();
        } else if(Rand == 2) {
            audioSource_jump.clip = audioClip_jump3;
            audioSource_jump.Play();
        }
        audioSource_jump.volume = 1;
    }
}
