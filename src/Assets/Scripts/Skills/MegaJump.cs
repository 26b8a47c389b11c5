/*
 * Performs a charged high jump. Pressing MegaJump on the ground arms the jump, and while it stays
 * armed jumpCharge grows by deltaTime × rapidityOfCharging until it reaches maxJumpCharge.
 * Releasing the button, or holding it after leaving the ground, launches the jump. Example: with
 * rapidity 1, a 0.5 s hold gives a charge of 1.5, and jumpSpeed 10 then sets the vertical speed to
 * 15. The ISkill members only report state and clear the manager's flag.
 */
using UnityEngine;

public class MegaJump : MonoBehaviour, ISkill
{
    [SerializeField]
    private Sprite sprite = null;

    [SerializeField]
    private float jumpSpeed;

    private bool isGrounded;

    [SerializeField]
    private float jumpCharge = 1f;
    [SerializeField]
    private float maxJumpCharge = 2f;
    [SerializeField]
    private float rapidityOfCharging = 1f;
    [SerializeField][Range(0f, 1f)]
    private float horizontalSlowingRate = 1f;

    private bool willJump;
    private Rigidbody rb = null;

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
        SkillManager.Instance.isCircleTemporaryDiabled = false;
    }

    void ISkill.Deactivate()
    {
        isActive = false;
    }

    private bool isActive = false;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {   
        
        // Read from PlayerMoveControler on every frame, so this component must sit on the same
        // object as that controller.
        isGrounded = GetComponent<PlayerMoveControler>().IsGrounded;

        if(Input.GetButtonDown("MegaJump") && isGrounded)
        {
            willJump = true;
        }
        else if((Input.GetButton("MegaJump") && !isGrounded && willJump) || (willJump && Input.GetButtonUp("MegaJump")))
        {
            willJump = false;
            // Sets the vertical speed instead of adding a force, so any earlier fall speed is
            // replaced. Horizontal speed is then scaled by the slowing rate, where 1 keeps it.
            rb.velocity = new Vector3(rb.velocity.x, jumpSpeed * jumpCharge, rb.velocity.z);
            rb.velocity = new Vector3(rb.velocity.x * horizontalSlowingRate, rb.velocity.y, rb.velocity.z * horizontalSlowingRate);
            jumpCharge = 1f;
        }

        // The check comes before the add, so the charge can pass maxJumpCharge by up to one
        // frame's increment.
        if (willJump && jumpCharge < maxJumpCharge)
        {
            jumpCharge += Time.deltaTime * rapidityOfCharging;
        }

        
    }
}
