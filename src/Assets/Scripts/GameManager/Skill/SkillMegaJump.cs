/*
 * Charged jump driven by the MegaJump button: pressing it on the ground starts charging, and
 * releasing it or leaving the ground while holding it fires the jump. The jump sets the vertical
 * velocity to jumpSpeed times the charge, scales the horizontal velocity by horizontalSlowingRate
 * and resets the charge to 1.
 */
using UnityEngine;

public class SkillMegaJump : MonoBehaviour, ISkill
{
    [SerializeField]
    float jumpSpeed;
    [SerializeField]
    float jumpCharge = 1f;
    [SerializeField]
    float maxJumpCharge = 2f;
    [SerializeField]
    float rapidityOfCharging = 1f;
    [SerializeField]
    [Range(0f, 1f)]
    float horizontalSlowingRate = 1;

    bool isGrounded = false;
    bool willJump = false;

    Rigidbody rb;
    bool isActive = false;

    bool ISkill.IsActive
    {
        get { return isActive; }
    }

    Sprite ISkill.Sprite
    {
        get { return null; }
    }

    void ISkill.Activate()
    {
    }
    void ISkill.Deactivate()
    {
        isActive = false;
    }

    // Use this for initialization
    void Start ()
    {
        rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Read each frame from the PlayerMoveControler on the same object.
        isGrounded = GetComponent<PlayerMoveControler>().IsGrounded;

        if (Input.GetButtonDown("MegaJump") && isGrounded)
        {
            willJump = true;
        }
        else if ((Input.GetButton("MegaJump") && !isGrounded && willJump) || (willJump && Input.GetButtonUp("MegaJump")))
        {
            willJump = false;
            rb.velocity = new Vector3(rb.velocity.x, jumpSpeed * jumpCharge, rb.velocity.z);
            // A horizontalSlowingRate of 1 keeps the horizontal speed and 0 stops it.
            rb.velocity = new Vector3(rb.velocity.x * horizontalSlowingRate, rb.velocity.y, rb.velocity.z * horizontalSlowingRate);
            jumpCharge = 1;
            
        }

        // The check comes before the add, so the charge can pass maxJumpCharge by one frame's
        // step. With rapidityOfCharging 1, half a second of holding gives 1.5, and jumpSpeed 10
        // then gives an upward speed of 15.
        if (willJump && jumpCharge < maxJumpCharge)
        {
            jumpCharge += Time.deltaTime * rapidityOfCharging;
        }
    }
}
