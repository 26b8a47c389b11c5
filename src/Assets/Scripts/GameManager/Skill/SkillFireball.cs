/*
 * Casts a fireball from the player in one of two modes, driven from Update by flags that
 * ISkill.Activate sets. Activate only raises isActive when the skill is allowed, off cooldown and
 * the player has enough mana, and the next Update spawns the prefab. In enemy-lock mode the ball
 * is thrown straight ahead at once. Otherwise the ball is held kinematic in front of the player
 * while SetTargetPosition steers an aim from the camera axes, draws the predicted arc and moves a
 * temporary camera target; the Activate button then launches it or Cancel destroys it. The
 * cooldown lasts until the spawned fireball object is gone.
 */
using UnityEngine;
using UnityEngine.AI;

public class SkillFireball : MonoBehaviour, ISkill
{
    [SerializeField]
    Sprite sprite = null;
    [SerializeField]
    GameObject FireBallPrefab = null;
    [SerializeField]
    float startingVelocity = 5; //vitesse initial
	[SerializeField]
    float maxTime = 3; //le temps max
    [SerializeField]
    float timeResolution = .05f; //increments de temps

    GameObject Fireball;

    /// <summary>
    /// Set when a fireball spawns and cleared only once that object no longer exists, so Activate
    /// can't arm a second cast meanwhile.
    /// </summary>
    public bool isOnCooldown = false;
    /// <summary>
    /// True while aiming; after confirm or cancel it stays true until the start of the next Update,
    /// through willUnlock.
    /// </summary>
    public bool isOnSecondStep = false;
    bool willUnlock = false;

    bool isActive = false;
    bool isLocked = false;
    bool isTargeting = false;
    [SerializeField]
    int manaCost = 10;

    [SerializeField]
    Vector3 startingDirection;
    /// <summary>
    /// Player rotation captured when aiming starts; the aim offset is rotated by it, so turning the
    /// player mid-aim moves the ball but not the arc's direction.
    /// </summary>
    Quaternion initialDirection;

    /// <summary>
    /// x and y are the aim offsets on the unit disc, kept between frames; z is derived from them in
    /// SetTargetPosition.
    /// </summary>
    [SerializeField]
    float x;
    [SerializeField]
    float y;
    [SerializeField]
    float z;

    /// <summary>
    /// Empty object created for each aimed cast for the camera to lock onto; destroyed on confirm
    /// or cancel.
    /// </summary>
    GameObject target;
    LineRenderer lineRenderer;

    /// <summary>
    /// Reports aiming only: false in locked mode and after launch.
    /// </summary>
    public bool IsUse
    {
        get { return isTargeting; }
    }

    // Use this for initialization
    void Start ()
    {
        // Needs a LineRenderer on the same object; the arc stays hidden until aiming starts.
        lineRenderer = GetComponent<LineRenderer>();
        x = 0;
        y = 0.5f;
        z = 0;

        lineRenderer.enabled = false;
    }

    // Update is called once per frame
    void Update ()
    {
        // Set in the frame the aim was confirmed or cancelled, so isOnSecondStep drops one frame
        // later.
        if(willUnlock)
        {
            isOnSecondStep = false;
            willUnlock = false;
        }

        Transform player = PlayerManager.Instance.transform;

        if (PlayerManager.Instance.EnemyLocker.OnLockMode)
        {
            isLocked = true;
        }
        else
        {
            isLocked = false;
        }

        // isActive is consumed here, so one Activate call spawns one fireball.
        if (isActive)
        {
            isActive = false;
            isOnCooldown = true;

            Fireball = Instantiate(FireBallPrefab);
            // Spawn one unit ahead of and one unit above the player's pivot.
            Fireball.transform.position = player.position + player.forward + Vector3.up;
            Fireball.transform.rotation = player.rotation;

            // Default direction; the aiming path overwrites it and the locked path doesn't read
            // it.
            startingDirection = player.forward + Vector3.up;

            // Locked cast: no gravity, a fixed impulse of 15 along the player's forward, and mana
            // is spent at once.
            if (isLocked)
            {
                Fireball.GetComponent<Rigidbody>().useGravity = false;
                Fireball.GetComponent<Rigidbody>().AddForce(player.forward * 15, ForceMode.Impulse);

                Fireball.GetComponent<FireBall>().isLocked = true;
                PlayerManager.Instance.GetComponent<PlayerInfo>().UseMana(ManaCost);
                SkillManager.Instance.isCircleTemporaryDiabled = false;
            }
            else
            {
                // Aimed cast: mana is spent only if the player confirms.
                initialDirection = player.rotation;

                target = new GameObject();
                target.transform.name = "TargetCameraFireball";
                lineRenderer.enabled = true;

                Fireball.GetComponent<FireBall>().isLocked = false;
                Fireball.GetComponent<FireBall>().isTargeting = true;
                Fireball.GetComponent<Rigidbody>().isKinematic = true;
                isOnSecondStep = true;

                // Each aimed cast starts from the same aim, x 0 and y 0.5, not from the previous
                // one.
                x = 0;
                y = 0.5f;
                // Run once before the camera lock so the arc is drawn, and the target placed if
                // the arc hits something, before the camera locks on.
                SetTargetPosition();
                PlayerCameraControler.Instance.LockTarget(target.transform);
                isTargeting = true;
            }
        }

        if(isTargeting)
        {
            SetTargetPosition();

            // Confirm releases the kinematic hold and pushes the ball with an impulse of the last
            // computed startingDirection times startingVelocity.
            if (Input.GetButtonDown("Activate"))
            {
                willUnlock = true;
                SkillManager.Instance.isCircleTemporaryDiabled = false;
                Fireball.GetComponent<Rigidbody>().isKinematic = false;
                Fireball.GetComponent<FireBall>().isTargeting = false;
                Fireball.GetComponent<Rigidbody>().AddForce(startingDirection * startingVelocity, ForceMode.Impulse);
                PlayerManager.Instance.GetComponent<PlayerInfo>().UseMana(ManaCost);

                PlayerCameraControler.Instance.UnlockTarget();
                lineRenderer.enabled = false;
                isTargeting = false;
                Destroy(target.gameObject);

            }
            // Cancel destroys the ball and the target and spends no mana; Destroy takes effect
            // after this Update, so the cooldown ends on a later frame.
            if(Input.GetButtonDown("Cancel"))
            {
                willUnlock = true;
                SkillManager.Instance.isCircleTemporaryDiabled = false;
                Fireball.GetComponent<Rigidbody>().isKinematic = false;
                Fireball.GetComponent<FireBall>().isTargeting = false;
                PlayerCameraControler.Instance.UnlockTarget();
                lineRenderer.enabled = false;
                isTargeting = false;
                Destroy(Fireball.gameObject);
                Destroy(target.gameObject);
            }
        }

        // Unity's overloaded equality makes a destroyed object compare equal to null, so the
        // cooldown ends whenever the fireball is destroyed; before the first cast Fireball is
        // unassigned and this also holds.
        if (Fireball == null)
        {
            isOnCooldown = false;
        }
    }

    Quaternion toQuaternion(float pitch, float roll, float yaw) // pitch (z), roll (x), yaw (y)
    {
        Quaternion q = new Quaternion();
        // Abbreviations for the various angular functions

        float cy = Mathf.Cos(yaw * 0.5f);
        float sy = Mathf.Sin(yaw * 0.5f);
        float cr = Mathf.Cos(roll * 0.5f);
        float sr = Mathf.Sin(roll * 0.5f);
        float cp = Mathf.Cos(pitch * 0.5f);
        float sp = Mathf.Sin(pitch * 0.5f);

        q.w = cy * cr * cp + sy * sr * sp;
        q.x = cy * sr * cp - sy * cr * sp;
        q.y = cy * cr * sp + sy * sr * cp;
        q.z = sy * cr * cp - cy * sr * sp;

        return q;
    }

    /// <summary>
    /// Keeps the held ball in front of the player, updates the aim from the camera axes, and
    /// simulates the throw to draw the arc and place the camera target.
    /// </summary>
    void SetTargetPosition()
    {
        Transform player = PlayerManager.Instance.transform;

        Fireball.transform.position = player.position + player.forward + Vector3.up;
        Fireball.transform.rotation = player.rotation;

        // The axes accumulate over time, so holding a stick moves the aim gradually; each
        // component is clamped to [-1, 1].
        x += Input.GetAxis("CameraHorizontal") * Time.deltaTime;

        if (x > 1)
            x = 1;

        if (x < -1)
            x = -1;

        y += Input.GetAxis("CameraVertical") * Time.deltaTime;

        if (y > 1)
            y = 1;

        if (y < -1)
            y = -1;

        // The pair is then pulled onto the unit disc: x 0.8, y 0.8 has length about 1.13 and
        // becomes about (0.707, 0.707).
        Vector2 xy = new Vector2(x, y);
        if (xy.magnitude > 1)
        {
            //circle clamp
            xy = xy.normalized;
        }
        x = xy.x;
        y = xy.y;
        // z is 1 minus the squared radius: x 0, y 0.5 gives z 0.75, and any point on the rim gives
        // z 0.
        z = 1 - x * x - y * y;

        startingDirection = new Vector3(x, y, z);
        // The local offset is rotated by the rotation captured at cast start, then scaled into the
        // simulated launch velocity.
        startingDirection = initialDirection * startingDirection;

        Vector3 totalVelocity = startingDirection * startingVelocity;

        // One point per timeResolution step up to maxTime; the field initializers give about 60.
        lineRenderer.positionCount = (int)(maxTime / timeResolution);

        Vector3 position = Fireball.transform.position;
        // Euler steps: record the point, move the position by the velocity, then add gravity to
        // the velocity.
        for (int i = 0; i < (int)(maxTime / timeResolution); i++)
        {
            lineRenderer.SetPosition(i, position);

            Vector3 previousPosition = position;
            position += totalVelocity * timeResolution;
            totalVelocity += Physics.gravity * timeResolution;

            // On the first segment that hits a collider, every remaining point is set to that
            // step's end, i is pushed to the count to end the outer loop, and the target goes one
            // unit above the hit but never below the player's height. With no hit the target keeps
            // its previous position.
            if (Physics.Linecast(previousPosition, position))
            {
                for (int j = i; j < (int)(maxTime / timeResolution); j++ )
                {
                    lineRenderer.SetPosition(j, position);
                    i =(int)( maxTime / timeResolution);
                    target.transform.position = position + Vector3.up;

                    if (target.transform.position.y < PlayerManager.Instance.transform.position.y)
                    {
                        target.transform.position = new Vector3(target.transform.position.x, PlayerManager.Instance.transform.position.y, target.transform.position.z);
                    }
                }
                
            }
        }
    }

    bool ISkill.IsActive
    {
        get { return isActive; }
    }

    Sprite ISkill.Sprite
    {
        get { return sprite; }
    }

    public int ManaCost
    {
        get { return manaCost; }
    }

    /// <summary>
    /// Only arms the cast; Update does the spawning. Mana is checked here but spent at launch, and
    /// when on cooldown with enough mana the call does nothing.
    /// </summary>
    void ISkill.Activate()
    {
        if (SkillManager.Instance.FireballLock == false)
            return;
        if (isOnCooldown == false && PlayerManager.Instance.GetComponent<PlayerInfo>().Mana >= manaCost)
        {
            isActive = true;
        }
        else if(PlayerManager.Instance.GetComponent<PlayerInfo>().Mana < manaCost)
        {
            SkillManager.Instance.isCircleTemporaryDiabled = false;
        }
    }
    void ISkill.Deactivate()
    {
    }
}
