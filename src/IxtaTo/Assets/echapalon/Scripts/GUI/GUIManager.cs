/*
 * Singleton that owns the in-game menu panels and tracks which are open in isOpen. Each panel is a
 * child object named after an INTERFACE value. Opening a panel with ShowInterface or
 * ToggleInterface blocks the player, frees the cursor, sets Time.timeScale to 0 and hides the HUD
 * (Notifications, PlayerInfos); hiding a panel reverses this. Update hides the HUD in the lobby,
 * maps the Menu and Cancel buttons to the inventory and system panels, and stops player movement
 * while canMove is false. Start must call HideEveryHUD before IsOpen or ToggleInterface index
 * isOpen, so the dictionary has its keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
    /// <summary>
    /// While true, ShowInterface and ToggleInterface do nothing and return false. HideInterface
    /// ignores this flag.
    /// </summary>
    private bool isBlocked;

    public static GUIManager instance;


    // ----- GUI DATAS -----
    [Header("Teleportation")]
    [SerializeField] private Animator teleportationAnimator;

    // ----- -----

    public bool isTeleporting = false;
    public bool canTP = false;
    public bool canMove;

    public GameObject Notifications;
    public GameObject PlayerInfos;

    /// <summary>
    /// Indexing a key that was never set throws KeyNotFoundException. HideEveryHUD adds a false
    /// entry for each value from INVENTORY up to nmbInterfaces.
    /// </summary>
    Dictionary<INTERFACE, bool> isOpen = new Dictionary<INTERFACE, bool>();

    // Use this for initialization
    void Awake ()
    {
        // A later copy destroys its GameObject. Destroy is deferred to the end of the frame, so
        // the rest of Awake still runs and registers the phrases again.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        // Registers eleven NPC phrases, keys RandomPhrasePNJ0 to RandomPhrasePNJ10, each in
        // English and French.
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ0", "Hello ! The weather is nice!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ0", "Bonjour ! Il fait beau non ?");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ1", "Oh! Who are you ?");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ1", "Oh! Qui es tu ?");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ2", "I would like some water...");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ2", "J'aimerais bien avoir un peu d'eau par cette chaleur.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ3", "Waouh you are so tall!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ3", "Tu es si grand! Fait attention à ne pas nous marcher dessus...");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ4", "The Azur village is really beautiful. It's sad that the pyramide is dangerous. I would have liked to visit it.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ4", "Le village d'Azur est vraiment joli. Les récits qui en parlent ne se trompent pas. Dommage que la pyramide soit dangereuse. J'aurais voulu la visiter... ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ5", "Be careful, the desert is full of dangers.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ5", "Fais attention, le désert est plein de dangers.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ6", "I do not like very much this village. I come by far for my searches on the pyramid.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ6", "Je n'apprécie pas beaucoup ce village. Je viens de loin pour mes recherches sur la pyramide. ");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ7", "Monster of the pyramid have been here for years. Nobody knows how they arrived.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ7", "Les monstres de la pyramide sont là depuis plusieurs années. Personne ne sait comment ils sont arrivés ici.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ8", "Don't tell my husband, but i love cookies!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ8", "Ne le dites pas à mon mari, mais j'adore les cookies!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ9", "Oh! You are not a cactus ?!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ9", "Tiens, tu n'es pas un cactus ?!");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.English,         "RandomPhrasePNJ10", "Azur is a small village.");
        LocalizationManager.setStringToLangue(LocalizationManager.Language.Francais,        "RandomPhrasePNJ10", "Azur est un petit village.");
    }

    /// <summary>
    /// Write-only; nothing reads isBlocked except ShowInterface and ToggleInterface.
    /// </summary>
    public bool IsBlocked
    {
        set { isBlocked = value; }
    }

    void Start()
    {
        // HideEveryHUD runs first, so isOpen is filled and every panel hidden before the HUD is
        // shown and movement allowed.
        HideEveryHUD();
        SetActiveForGame(true);
        canMove = true;
    }

	// Update is called once per frame
	void Update ()
    {
        // In the lobby the HUD is hidden every frame and no menu input is read.
        if (LoadSceneManager.IsLobby)
        {
            SetActiveForGame(false);
            return;
        }
        else
        {
            SetActiveForGame(true);
        }

        // Every frame this branch unblocks the player, locks the cursor and sets timeScale back to
        // 1. The CheckPaused call below then pauses again if any panel is still open.
        if (canMove) //Permettre à l'input de mouvement de fonctionner
        {
            if (PlayerManager.Instance)
            {
                PlayerManager.Instance.Unblock();
            }
            
            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1;

            if (Input.GetButtonDown("Menu"))
            {
                // currentSelect is set first so that MenuExplorer's Next/Previous cycling starts
                // from the inventory.
                MenuExplorer.instance.currentSelect = INTERFACE.INVENTORY;
                ToggleInterface(INTERFACE.INVENTORY);
            }
            else if (Input.GetButtonDown("Cancel") && !LoadSceneManager.IsLobby)
            {
                // Cancel closes every panel if one is open. Otherwise it opens the system panel,
                // but only when InputPerso reports no joystick.
                if (CheckPaused())
                {
                    HideEveryHUD();
                }
                else
                {
                    if (!InputPerso.isJoystick())
                    {
                        ToggleInterface(INTERFACE.SYSTEM);
                        MenuExplorer.instance.currentSelect = INTERFACE.SYSTEM;
                    }
                }
            }

            // Re-applies the pause that the lines above cleared, so an open panel keeps time
            // frozen and the player blocked.
            CheckPaused();
        }
        else //Ne pas permettre à l'input de mouvement de fonctionner
        {
            // With canMove false the player's movement is stopped and the fight controller
            // disabled on every frame.
            if (PlayerManager.Instance)
            {
                PlayerManager.Instance.MoveControler.Stop();
                PlayerManager.Instance.FightControler.enabled = false;
            }
        }
    }

    /// <summary>
    /// Books, sword, sack, etc...
    /// </summary>
    /// <param name="interfaceToDisplay">The interface you want to show</param>
    public bool ShowInterface(INTERFACE interfaceToDisplay)
    {
        // Transform.Find with a plain name looks only among direct children, e.g.
        // INTERFACE.INVENTORY looks for a child called "INVENTORY".
        Transform _interfaceToDisplay = transform.Find(interfaceToDisplay.ToString());

        //If the HUD was found
        if (_interfaceToDisplay != null && !isBlocked)
        {
            if (PlayerManager.Instance)
            {
                // Clears the player's Rigidbody velocity before blocking, so the body is not still
                // moving when it is later unblocked.
                PlayerManager.Instance.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                PlayerManager.Instance.Block();
            }

            _interfaceToDisplay.gameObject.SetActive(true);
            isOpen[interfaceToDisplay] = true;
            Cursor.lockState = CursorLockMode.None;
            Time.timeScale = 0;

            SetActiveForGame(false);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Ignores isBlocked. It unblocks the player and sets timeScale to 1 even if other panels stay
    /// open. It does not show the HUD again; HideEveryHUD does that after its loop.
    /// </summary>
    public bool HideInterface(INTERFACE interfaceToHide)
    {
        Transform _interfaceToHide = transform.Find(interfaceToHide.ToString());

        //If the HUD was found
        if (_interfaceToHide != null)
        {
            _interfaceToHide.gameObject.SetActive(false);
            isOpen[interfaceToHide] = false;

            if (PlayerManager.Instance != null)
            {
                PlayerManager.Instance.Unblock();
            }

            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true whenever the child exists and isBlocked is false, even when opening was refused
    /// because another panel is open.
    /// </summary>
    public bool ToggleInterface(INTERFACE interfaceToToggle)
    {
        Transform _interfaceToToggle = transform.Find(interfaceToToggle.ToString());

        //If the HUD was found
        if (_interfaceToToggle != null && !isBlocked)
        {
            //If the interface is open
            if (isOpen[interfaceToToggle])
            {
                _interfaceToToggle.gameObject.SetActive(false);
                isOpen[interfaceToToggle] = false;

                SetActiveForGame(true);

                if (PlayerManager.Instance != null)
                {
                    PlayerManager.Instance.Unblock();
                }

                Cursor.lockState = CursorLockMode.Locked;
                Time.timeScale = 1;
            }
            else
            {
                // Opens only when no panel is open. When one is, CheckPaused has already applied
                // the pause again and nothing else changes.
                if (!CheckPaused())
                {
                    PlayerManager.Instance.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    _interfaceToToggle.gameObject.SetActive(true);
                    isOpen[interfaceToToggle] = true;

                    SetActiveForGame(false);
                    PlayerManager.Instance.Block();

                    Cursor.lockState = CursorLockMode.None;
                    Time.timeScale = 0;
                }
            }

            return true;
        }

        return false;
    }

    public void SetActiveForGame(bool isActiv)
    {
        Notifications.SetActive(isActiv);
        PlayerInfos.SetActive(isActiv);
    }

    //Hides everything
    public void HideEveryHUD()
    {
        // Walks the enum values from INVENTORY up to, but not including, the nmbInterfaces
        // sentinel. The flag is set to false before the lookup, so each key exists even when no
        // child has that name.
        for (INTERFACE i = INTERFACE.INVENTORY; i < INTERFACE.nmbInterfaces; ++i)
        {
            isOpen[i] = false;
            if (transform.Find(i.ToString()) != null)
            {
                HideInterface(i);
            }
        }

        SetActiveForGame(true);
    }

    public bool IsOpen(INTERFACE i)
    {
        return isOpen[i];
    }

    /// <summary>
    /// Checks only the enum values 0, 1 and 2; it throws if any of those keys is missing from
    /// isOpen.
    /// </summary>
    public bool SomeoneIsOpen()
    {
        for (int i = 0; i < 3 /* the number of interface that made the pause */; ++i)
        {
            if (IsOpen((INTERFACE)i))
            {
                return true;
            }
        }

        return false;
    }

    public GameObject getInterfaceGO(INTERFACE i)
    {
        if (transform.Find(i.ToString()))
        {
            return transform.Find(i.ToString()).gameObject;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Scrolls so that obj becomes visible. obj's anchored y is mapped between the first and last
    /// child: position = (firstY - objY) / (firstY - lastY), then inverted. E.g. first 0, last
    /// -200, obj -50 gives 0.25, then 0.75, so the first child scrolls to the top (1) and the last
    /// to the bottom (0). With fewer than two children nothing changes.
    /// </summary>
    public static void ScrollReposition(RectTransform obj, RectTransform parent)
    {
        ScrollRect scrollRect = parent.GetComponentInParent<ScrollRect>(); //stock le scrollRect

        if (parent.childCount > 1)
        {
            float offsetTop = parent.position.y - parent.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y; //Difference entre posiion top du parent et position du premier objet
            float offsetBot = parent.position.y - parent.GetChild(parent.childCount - 1).GetComponent<RectTransform>().anchoredPosition.y; //Difference entre position bot et dernier objet
            float objPos = parent.position.y - obj.anchoredPosition.y - offsetTop;

            objPos = objPos / (offsetBot - offsetTop);
            objPos = Mathf.Clamp01(1f - objPos);

            scrollRect.verticalNormalizedPosition = objPos;
        }
    }

    /// <summary>
    /// Not just a query: on the first open entry it blocks the player, frees the cursor, hides
    /// PlayerInfos and sets timeScale to 0 before returning true. In the lobby it always returns
    /// false.
    /// </summary>
    public bool CheckPaused()
    {
        if (LoadSceneManager.IsLobby)
        {
            return false;
        }

        foreach (KeyValuePair<INTERFACE, bool> kp in isOpen)
        {
            if (kp.Value)
            {
                PlayerManager.Instance.Block();
                Cursor.lockState = CursorLockMode.None;
                PlayerInfos.gameObject.SetActive(false);
                Time.timeScale = 0;
                return true;
            }
        }
        return false;
    }
}
