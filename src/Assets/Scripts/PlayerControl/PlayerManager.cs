/*
 * Central singleton for the player object. Awake caches the required sibling components and the
 * "Fixed Point" child so other scripts reach them through Instance, and keeps the first instance
 * across scene loads. Hits arrive through IDamageable: damage goes to PlayerInfo, and the
 * reactions go to the fight controller and the DeadRenderer. Once health runs out, the animator's
 * "dead" bool is switched on. Block and Unblock switch player control by toggling the camera rig,
 * movement and fighting together. Loading a save restores health and mana and clears the dead
 * state.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerMoveControler))]
[RequireComponent(typeof(PlayerFightControler))]
[RequireComponent(typeof(EnemyLocker))]
[RequireComponent(typeof(PlayerInfo))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerManager : MonoBehaviour, IDamageable, ISaveable
{
    // Static
    private static PlayerManager instance = null;

    // Composants
    private PlayerMoveControler moveControler;
    private PlayerFightControler fightControler;
    private EnemyLocker enemyLocker;
    private PlayerInfo info;
    private Animator animator;
    private Rigidbody rigidBody;
    private Transform fixedPoint;

    [SerializeField] private GameObject Trails;
    [SerializeField] private GameObject ChargedTrails;

    [SerializeField]
    private DeadRenderer deadRenderer;

    // Getter/Setter
    public PlayerMoveControler MoveControler {
        get { return moveControler; }
    }

    public PlayerFightControler FightControler {
        get { return fightControler; }
    }

    public EnemyLocker EnemyLocker {
        get { return enemyLocker; }
    }

    public PlayerInfo Info {
        get { return info; }
    }

    public Animator Animator {
        get { return animator; }
    }

    public Rigidbody Rigidbody {
        get { return rigidBody; }
    }

    public Transform FixedPoint {
        get { return fixedPoint; }
    }

    public static PlayerManager Instance
    {
        get { return instance; }
    }

    // IDamageable
    int IDamageable.HealthPoint {
        get { return info.Health; }
    }

    int IDamageable.HealthPointMax {
        get { return info.HealthMax; }
    }

    // Initialisation
    private void Awake()
    {
        if (instance == null) 
        {
            moveControler = GetComponent<PlayerMoveControler>();
            fightControler = GetComponent<PlayerFightControler>();
            enemyLocker = GetComponent<EnemyLocker>();
            info = GetComponent<PlayerInfo>();
            animator = GetComponent<Animator>();
            rigidBody = GetComponent<Rigidbody>();
            // Found by name. PlayerCameraControler reads this transform as its default target in
            // its own Start, so this Awake must have run before then.
            fixedPoint = transform.Find("Fixed Point");

            instance = this;
            DontDestroyOnLoad(instance);
        } 
        else if (instance != this) 
        {
            Destroy(gameObject);
        }
    }

    // Empeche les controles du joueur
    public void Block()
    {
        // Deactivating the camera rig's GameObject also halts its Update and FixedUpdate, and so
        // the lock-target smoothing, until Unblock turns it back on.
        PlayerCameraControler.Instance.gameObject.SetActive(false);
        moveControler.Stop();
        fightControler.enabled = false;
    }

    // Permet les controles du joueur
    public void Unblock()
    {
        PlayerCameraControler.Instance.gameObject.SetActive(true);
        moveControler.Move();
        fightControler.enabled = true;
    }

    // Implantation de l'interface IDamageable ----------------

    void IDamageable.TakeDammage(FightFeedBack.DamageFeedBack _damageFeedBack)
    {
        // Fight feedback and the DeadRenderer hurt effect run only when PlayerInfo accepted the
        // hit, meaning the player was not invincible. A zero-damage hit still triggers the fight
        // feedback but not the hurt effect.
        if (info.TakeDamage(_damageFeedBack.damage)) {
            fightControler.DamageFeedBackFunction(_damageFeedBack);
            if(_damageFeedBack.damage > 0 && DeadRenderer.Instance != null)
            {
                DeadRenderer.Instance.PlayerIsTakingDamage();
            }
        }
        // Si le joueur a perdu toute sa vie, l'animator passe en mode mort
        if (info.Health <= 0 && !animator.GetBool("dead")) 
        {
            // This check runs even when the hit was ignored. The "dead" guard makes PlayerIsDead
            // fire once per death, until Load or StopDeathAnim clears the flag.
            animator.SetBool("dead", true);
            if(DeadRenderer.Instance != null)
            {
                DeadRenderer.Instance.PlayerIsDead();
            }
        }
    }

    // Implantation de l'interface ISaveable -----------------

    bool ISaveable.AutoSave
    {
        get { return true; }
    }

    void ISaveable.Save()
    {
        // Rien
    }

    void ISaveable.Load()
    {
        // Only health and mana are refilled here, not stamina. GiveFullHealth also updates the
        // animator's "life" value.
        info.GiveFullHealth();
        info.GiveFullMana();
        animator.SetBool("dead", false);
    }

    public void ActiveTrail()
    {
        Trails.SetActive(true);
    }
    public void DesactiveTrail()
    {
        Trails.SetActive(false);
    }

    public void ActiveChargedTrail()
    {
        ChargedTrails.SetActive(true);
    }
    public void DesactiveChargedTrail()
    {
        ChargedTrails.SetActive(false);
    }
    public void StopDeathAnim()
    {
        animator.SetBool("dead", false);
    }

} // fin PlayerManager
