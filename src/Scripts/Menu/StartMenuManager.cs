using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Start menu that switches between main menu, options and credits, and keeps a controller
/// selection alive.
/// </summary>
public class StartMenuManager : MonoBehaviour
{
    [SerializeField]
    private GameObject startButton;
    [SerializeField]
    private GameObject loadButton;

    private GameObject mainMenu;//3d ui
    private GameObject options;
    private GameObject credits;

    private GameObject lastSelectedGameObject;

    // Start is called before the first frame update
    void Start()
    {
        // transform.Find returns null for a missing child, and .gameObject then throws. Children
        // named MainMenu and Credits must exist.
        mainMenu = transform.Find("MainMenu").gameObject;
        if (OptionsManager.instance != null)
        {
            options = OptionsManager.instance.gameObject;
        }
        credits = transform.Find("Credits").gameObject;

        if (options != null)
        {
            options.SetActive(false);
        }
        if (credits != null)
        {
            credits.SetActive(false);
        }

        EventSystem.current.SetSelectedGameObject(startButton);//on initialise la selection sur le premier boutons
    }

    // Update is called once per frame
    void Update()
    {
        // Re-evaluated every frame, so the load button follows PlayerPrefsSup.LoadIsActive without
        // a menu reload.
        loadButton.SetActive(PlayerPrefsSup.LoadIsActive());

        if (lastSelectedGameObject == null)//on initialise la variable de sauvegarde de la derniere selection pour ne jamais pouvoir revenir sur une selection nulle
        {
            lastSelectedGameObject = startButton;
        }

        if (EventSystem.current != null)
        {
            if (EventSystem.current.currentSelectedGameObject == null) //lorsque quitte une fenêtre de sous menu de option, la selection passe a null, quand ça arrive, on remet la valeur stockée
            {
                EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
            }
            else
            {
                // Only active objects are remembered. A selection that has become hidden is sent
                // back to the last active one.
                if (EventSystem.current.currentSelectedGameObject.activeSelf)
                {
                    lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
                }
            }
        }

        // GetButton stays true while held, so ReturnToMenu runs on every frame that Cancel is
        // down.
        if (Input.GetButton("Cancel"))
        {
            ReturnToMenu();
        }
    }

    public void LaunchOptionsWindow()
    {
        mainMenu.SetActive(false);
        GUIManager.instance.ShowInterface(INTERFACE.OPTION);
        // Runs after ShowInterface, so this first child stays hidden once the options interface is
        // shown.
        OptionsManager.instance.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void LaunchCreditsWindow()
    {
        mainMenu.SetActive(false);
        credits.SetActive(true);
        EventSystem.current.SetSelectedGameObject(credits);
    }

    public void ReturnToMenu()
    {
        mainMenu.SetActive(true);
        credits.SetActive(false);
        GUIManager.instance.HideInterface(INTERFACE.OPTION);
        EventSystem.current.SetSelectedGameObject(startButton);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
