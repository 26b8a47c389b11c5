/*
 * Turns physics contacts on this object's collider into hits. The trigger and collision callbacks
 * only record a pending target, and Update applies that target once and then clears it. A touched
 * ProtectorControler takes priority over any IDamageable unless ignoreProtector is set, and once a
 * protector is recorded, further contacts are ignored until Update consumes it. When several
 * IDamageable objects are touched before Update, the one nearest this object is kept. Each applied
 * hit is reported to the single optional callback set through SetFeedBackFunction.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class AttackerControler : MonoBehaviour
{
    /// <summary>
    /// The damage type is not read here; receivers read it through DamageFeedBack.attacker to
    /// choose between stunning and normal damage.
    /// </summary>
    public enum DAMAGE_TYPE { NORMAL, STUN, SPECIAL}
    [SerializeField]
    public int damage;
    [SerializeField]
    public DAMAGE_TYPE damageType;

    /// <summary>
    /// checkTrigger and checkCollision choose which physics callbacks record targets; checkOnStay
    /// also lets continuous contact record a hit on every Stay callback, not only on entry.
    /// </summary>
    [SerializeField]
    public bool checkTrigger;
    [SerializeField]
    public bool checkCollision;
    [SerializeField]
    public bool checkOnStay;

    [SerializeField]
    public bool ignoreProtector;

    /// <summary>
    /// Looks up the Collider on first access and caches it; RequireComponent ensures this object
    /// has one.
    /// </summary>
    public Collider Collider
    {
        get
        {
            if (collider == null)
            {
                collider = GetComponent<Collider>();
            }
            return collider;
        }
    }
    /// <summary>
    /// Declared with new because it hides the inherited Component.collider member.
    /// </summary>
    new Collider collider;

    /// <summary>
    /// Only one callback is held, so a later SetFeedBackFunction call replaces the earlier one.
    /// </summary>
    FightFeedBack.HitFeedBackFunction feedBackFunction;
    ProtectorControler protector;
    IDamageable damageable;

    /// <summary>
    /// Pending targets are cleared on disable and enable, so a contact recorded before the
    /// component was switched off does not land later.
    /// </summary>
    private void OnDisable()
    {
        damageable = null;
        protector = null;
    }

    private void OnEnable()
    {
        damageable = null;
        protector = null;
    }

    private void OnTriggerEnter(Collider _collider)
    {
        if (checkTrigger && protector == null)
        {
            if (!ignoreProtector)
            {
                // Unless ignoreProtector is set, a shield on the touched collider is checked
                // first; if one is found, no IDamageable lookup is made for this contact.
                protector = _collider.GetComponent<ProtectorControler>();
            }
            if (protector == null)
            {
                IDamageable touched = _collider.GetComponent<IDamageable>();
                if (touched != null)
                {
                    if (damageable != null)
                    {
                        // A second target before Update keeps only the nearer of the two.
                        damageable = GetTheNearestDamageable(damageable, touched);
                    }
                    else
                    {
                        damageable = touched;
                    }
                }
            }
        }
    }

    private void OnCollisionEnter(Collision _collision)
    {
        if (checkCollision && _collision.collider != null && protector == null)
        {
            if (!ignoreProtector)
            {
                protector = _collision.collider.GetComponent<ProtectorControler>();
            }
            if (protector == null)
            {
                IDamageable touched = _collision.collider.GetComponent<IDamageable>();
                if (touched != null)
                {
                    if (damageable != null)
                    {
                        damageable = GetTheNearestDamageable(damageable, touched);
                    }
                    else
                    {
                        damageable = touched;
                    }
                }
            }
        }
    }

    private void OnTriggerStay(Collider _collider)
    {
        // Stay contacts are only recorded with checkOnStay set, so with it off a target inside the
        // trigger is hit once per entry.
        if (checkTrigger && checkOnStay && protector == null)
        {
            if (!ignoreProtector)
            {
                protector = _collider.GetComponent<ProtectorControler>();
            }
            if (protector == null)
            {
                IDamageable touched = _collider.GetComponent<IDamageable>();
                if (touched != null)
                {
                    if (damageable != null)
                    {
                        damageable = GetTheNearestDamageable(damageable, touched);
                    }
                    else
                    {
                        damageable = touched;
                    }
                }
            }
        }
    }

    private void OnCollisionStay(Collision _collision)
    {
        if (checkCollision && checkOnStay && _collision.collider != null && protector == null)
        {
            if (!ignoreProtector)
            {
                protector = _collision.collider.GetComponent<ProtectorControler>();
            }
            if (protector == null)
            {
                IDamageable touched = _collision.collider.GetComponent<IDamageable>();
                if (touched != null)
                {
                    if (damageable != null)
                    {
                        damageable = GetTheNearestDamageable(damageable, touched);
                    }
                    else
                    {
                        damageable = touched;
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (protector != null)
        {
            // A blocked hit still sends the full damage value to the protector, which handles it
            // through ProtectDammage.
            FightFeedBack.DamageFeedBack damageFeedBack = new FightFeedBack.DamageFeedBack();
            damageFeedBack.attacker = this;
            damageFeedBack.damage = damage;

            protector.ProtectDammage(damageFeedBack);

            if (feedBackFunction != null)
            {
                FightFeedBack.HitFeedBack feedback = new FightFeedBack.HitFeedBack();
                feedback.protector = protector;
                feedBackFunction(feedback);
            }

            // Clearing damageable as well drops any target recorded alongside the protector, so
            // one Update applies at most one hit.
            protector = null;
            damageable = null;
        }
        else if (damageable != null)
        {
            FightFeedBack.DamageFeedBack damageFeedBack = new FightFeedBack.DamageFeedBack();
            damageFeedBack.attacker = this;
            damageFeedBack.damage = damage;

            damageable.TakeDammage(damageFeedBack);

            if (feedBackFunction != null)
            {
                FightFeedBack.HitFeedBack feedback = new FightFeedBack.HitFeedBack();
                feedback.damageable = damageable;
                feedBackFunction(feedback);
            }

            damageable = null;
        }
    }

    IDamageable GetTheNearestDamageable(IDamageable a, IDamageable b)
    {
        // Squared distances avoid a square root. Both targets must be MonoBehaviour components,
        // because their transforms are reached through that cast. Example: squared distances 4 and
        // 9 keep a; on a tie, b (the newer contact) is kept.
        float distanceA = Vector3.SqrMagnitude((a as MonoBehaviour).transform.position - transform.position);
        float distanceB = Vector3.SqrMagnitude((b as MonoBehaviour).transform.position - transform.position);
        return distanceA < distanceB ? a : b;
    }

    public void SetFeedBackFunction(FightFeedBack.HitFeedBackFunction _feedBackFunction)
    {
        feedBackFunction = _feedBackFunction;
    }
}
