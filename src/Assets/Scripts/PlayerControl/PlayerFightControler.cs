using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerFightControler : MonoBehaviour 
{
    // Attributs
    [SerializeField]
    private WeaponObject weapon;
    [SerializeField]
    private ShieldObject shield;
    // Composants
    [SerializeField]
    private GameObject weaponObject;
    [SerializeField]
    private GameObject shieldObject;
    [SerializeField]
    private AttackerControler attackerControler;
    [SerializeField]
    private ProtectorControler protectorControler;
    [SerializeField]
    private AttackerControler kickControler;
    private Animator animator;
    // Etat
    private bool onAttack;
    private bool onShield;
    private bool canShield = true;
    // Gestion des input pour le joystick
    private bool isJoystick;
    // Gestion du kickAxis
    private float kickAxisValue;
    private float lastKickAxisValue;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Init runs again when the component is re-enabled, for example by PlayerManager.Unblock. On
    /// first activation PlayerManager.Instance may not be set yet, so Start does the first Init.
    /// </summary>
    private void OnEnable()
    {
        if(PlayerManager.Instance != null)
        {
            Init();
        }
    }

    // Accesseurs
    public WeaponObject Weapon
    {
        get { return weapon; }
        set
        {
            weapon = value;
            // animator stays null until Init has run, so an assignment made before that still
            // stores the weapon and mesh and leaves the speed to Init.
            if (animator != null)
            {
                animator.SetFloat("attackSpeed", weapon.AttackSpeed);
            }
            attackerControler.damage = weapon.NormalDamage;
            weaponObject.GetComponent<MeshFilter>().mesh = weapon.itemData.mesh;
            weaponObject.GetComponent<MeshRenderer>().materials = weapon.itemData.materials;
        }
    }

    public ShieldObject Shield
    {
        get { return shield; }
        set
        {
            shield = value;
            if (animator != null)
            {
                animator.SetFloat("shieldSpeed", shield.Speed);
            }
            protectorControler.protection = shield.Protection;
            shieldObject.GetComponent<MeshFilter>().mesh = shield.itemData.mesh;
            shieldObject.GetComponent<MeshRenderer>().materials = shield.itemData.materials;
        }
    }

    public bool OnAttack
    {
        get { return onAttack; }
    }

    public bool CanShield
    {
        get { return canShield; }
    }

    // Initialisation
    private void Init()
    {
        // Needs PlayerManager.Instance to be set. Every hit collider starts disabled and is only
        // turned on by the Enable* animation events.
        animator = PlayerManager.Instance.Animator;

        animator.SetFloat("attackSpeed", weapon.AttackSpeed);
        animator.SetFloat("shieldSpeed", shield.Speed);
        
        attackerControler.damage = weapon.NormalDamage;
        protectorControler.protection = shield.Protection;

        weaponObject.GetComponent<MeshFilter>().mesh = weapon.itemData.mesh;
        weaponObject.GetComponent<MeshRenderer>().materials = weapon.itemData.materials;
        shieldObject.GetComponent<MeshFilter>().mesh = shield.itemData.mesh;
        shieldObject.GetComponent<MeshRenderer>().materials = shield.itemData.materials;

        attackerControler.Collider.enabled = false;
        protectorControler.Collider.enabled = false;
        kickControler.Collider.enabled = false;

        // After any reported sword hit, the callback disables the sword collider again.
        attackerControler.SetFeedBackFunction(HitFeedBackFunction);

        kickAxisValue = 0;
    }

    // LateUpdate execute apres la mise a jour par l'animator
    void LateUpdate()
    {
        // Attaque
        if (!animator.GetBool("dead")) 
        {
            // Combat input is ignored while the player is dead.
            UpdateWeaponAttack();
            UpdateKickAttack();
            UpdateShield();
        }
    }

    #region COMBAT

    private void UpdateWeaponAttack()
    {
        // onAttack blocks a new attack while LockAttack holds it. castSpeed applies only while the
        // button is held and goes back to 1 on release.
        if (Input.GetButtonDown("Attack") && !onAttack)
        {
            animator.SetTrigger("attack");
            animator.SetFloat("castSpeed", weapon.CastSpeed);
        }
        else if (Input.GetButtonUp("Attack"))
        {
            animator.SetFloat("castSpeed", 1);
        }
    }

    private void UpdateKickAttack()
    {
        // Update "lastKickAxisValue" et "kickAxisValue"
        lastKickAxisValue = kickAxisValue;
        // Negative axis values are dropped. The kick fires only on the rising edge across 0.75, so
        // holding the trigger kicks once: 0.5 then 0.8 kicks, 0.8 then 0.9 does not.
        kickAxisValue = Mathf.Max(0, Input.GetAxis("Kick"));

        // Lancement de l'animation de kick quand on appuie sur le bouton "kick" (joystick)
        if (lastKickAxisValue < 0.75f && kickAxisValue >= 0.75f && !onAttack)
        {
            animator.SetTrigger("kick");
        }
    }

    // Mise a jour du bouclier
    private void UpdateShield()
    {
        // Met a jour la variable booleene "onShield" si on met le bouclier et met le bouclier
        if (Input.GetButtonDown("ShieldKeyboard") || Input.GetAxis("ShieldJoystick") >= 0.5f)
        {
            // isJoystick records that the shield was raised by the axis, so the axis falling under
            // 0.5 only lowers a shield that the joystick raised.
            if (Input.GetAxis("ShieldJoystick") >= 0.5f) {
                isJoystick = true;
            }
            // onShield keeps the request even while canShield is false, so UnlockShield can raise
            // the shield later.
            onShield = true;
            if(canShield)
            {
                animator.SetBool("shield", true);
            }
        }
        // Met a jour la variable booleene "onShield" si on retire le bouclier et retire le bouclier
        else if (Input.GetButtonUp("ShieldKeyboard") || (Input.GetAxis("ShieldJoystick") < 0.5f && isJoystick))
        {
            onShield = false;
            isJoystick = false;
            animator.SetBool("shield", false);
        }
    }

    // Fonction executant le feedback (sonnore, visuel) d'une attaque
    private void HitFeedBackFunction(FightFeedBack.HitFeedBack _hitFeedBack)
    {
        // Animation d'attaque
        if(_hitFeedBack.protector != null && !animator.GetBool("dead")) 
        {
            animator.SetTrigger("damage");
            // A blocked hit plays the damage reaction with an amount of 0.
            animator.SetInteger("damageAmount", 0);
        }

        // Desactive le detecteur de collision de l'epee
        DisableDamageCollider();
    }

    // Fonction executant le feedback (sonnore, visuel) d'un dommage
    public void DamageFeedBackFunction(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        // Animation de reception de degats
        if(!animator.GetBool("dead")) 
        {
            animator.SetTrigger("damage");
            animator.SetInteger("damageAmount", _damageFeedBack.damage);
        }
    }

    public void SetAttackDamage(bool _maxDamage)
    {
        if (_maxDamage)
        {
            attackerControler.damage = weapon.MaxDamage;
        }
        else
        {
            attackerControler.damage = weapon.NormalDamage;
        }
    }

    #endregion

    #region EVENT

    // Empeche les autres types d'actions possibles pendant une action
    public void LockAttack()
    {
        // canShield stays false until the UnlockShield event, not UnlockAttack. While it is false,
        // PlayerMoveControler also stops turning and ground movement.
        onAttack = true;
        canShield = false;
        animator.SetBool("shield", false);
    }

    // Autorises les autres types d'actions possibles apres une action
    public void UnlockAttack()
    {
        onAttack = false;
    }

    // Autorise la protection avec le bouclier
    public void UnlockShield()
    {
        canShield = true;
        // The shield comes back only if the button is still held.
        animator.SetBool("shield", onShield);
    }

    // Active le detecteur de collision de l'epee
    public void EnableDamageCollider()
    {
        attackerControler.Collider.enabled = true;
    }

    // Desactive le detecteur de collision de l'epee
    public void DisableDamageCollider()
    {
        attackerControler.Collider.enabled = false;
    }

    // Active le detecteur de collision du bouclier
    public void EnableProtectionCollider()
    {
        protectorControler.Collider.enabled = true;
    }

    // Desactive le detecteur de collision du bouclier
    public void DisableProtectionCollider()
    {
        protectorControler.Collider.enabled = false;
    }

    // Active le detecteur de collision du coup de pied
    public void EnableKickCollider()
    {
        kickControler.Collider.enabled = true;
    }

    // Desactive le detecteur de collision du coup de pied
    public void DisableKickCollider()
    {
        kickControler.Collider.enabled = false;
    }

    public void ActivateSkill()
    {
        SkillManager.Instance.SelectedSkill.Activate();
    }
    #endregion
}
