/*
 * Loads scenes asynchronously behind a loading logo and holds activation until AllowAsyncOperation
 * is called. Update then sees the finished load, moves the player to the new scene's Start
 * position, hides the logo, stops the teleport cinematic and saves. NewGame and LoadGame also
 * re-enable the persistent player and skill objects, and the static Singleton gives other scripts
 * a single entry point.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSceneManager : MonoBehaviour
{
    public static LoadSceneManager Singleton;

    public const string StartScene = "IntroScene";
    public const string LobbyScene = "StartMenu";

    /// <summary>
    /// This is the pending load; while it is non-null, further LoadAsyncScene calls are ignored.
    /// Update clears it once the scene is active.
    /// </summary>
    AsyncOperation async;

    GameObject loadSceneLogo;

    EarthBoss boss;



    void Awake()
    {
        if (Singleton == null)
        {
            async = null;

            // The first Image in the children, found even if inactive, is used as the loading
            // logo.
            loadSceneLogo = GetComponentInChildren<Image>(true).gameObject;
            loadSceneLogo.SetActive(false);

            Singleton = this;
        }
        else
        {
            // A duplicate removes only this component, not its GameObject.
            Destroy(this);
        }
    }


    private void OnEnable()
    {
        async = null;
    }

    private void Update()
    {

        // With activation held back, isDone stays false until AllowAsyncOperation allows it, so
        // this block runs once per load.
        if (async != null && async.isDone && async.allowSceneActivation)
        {
            SetStartPosition(SceneManager.GetActiveScene().name);

            loadSceneLogo.SetActive(false);

            async = null;

            TeleportationManager.instance.StopTPCinematic();
            if (Saver.Instance != null)
            {
                Saver.Instance.Save();
            }
        }
    }

    public void NewGame()
    {
        LoadAsyncScene(StartScene);
        SetActivDontDestroyAtLoad(true);
    }

    public void LoadGame()
    {
        // Only a null result counts as no save; any other string is loaded as a scene name.
        string saveScene = PlayerPrefs.GetString("MainSaveScene", null);

        if (saveScene == null)
        {
            Debug.LogWarning("Main save doesn't exist");
            return;
        }

        LoadAsyncScene(saveScene);

        SetActivDontDestroyAtLoad(true);
    }

    public void LoadAsyncScene(string sceneName)
    {
        if (sceneName != null)
        {
            if (async == null)
            {
                async = SceneManager.LoadSceneAsync(sceneName);
                // The new scene is held back while the logo and cinematic play;
                // AllowAsyncOperation releases it.
                async.allowSceneActivation = false;
                loadSceneLogo.SetActive(true);

                TeleportationManager.instance.StartTpCinematic();

                if (GUIManager.instance != null)
                {
                    GUIManager.instance.HideEveryHUD();
                }
            }
        }
        else
        {
            Debug.LogError("That save doesn't exist");
        }
    }



    public void SetStartPosition(string sceneName)
    {
        if (PlayerScenePosition.Instance)
        {
            PlayerScenePosition.Instance.GoToPosition(sceneName, "Start");
        }
    }



    public void ReturnToLobby()
    {
        LoadAsyncScene(LobbyScene);
    }


    public void LeaveApp()
    {
        Application.Quit();
    }


    public static bool IsLobby
    {
        get
        {
            // The lobby, intro and outro scenes count as menu scenes. Whenever this returns true,
            // it also unlocks and shows the cursor.
            if (SceneManager.GetActiveScene().name == LobbyScene
                || SceneManager.GetActiveScene().name == StartScene
                || SceneManager.GetActiveScene().name == "OutroScene")
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;

                return true;
            }

            return false;
        }
    }


    /// <summary>
    /// Releases the held load, sets the GUI's game mode from whether the currently active scene is
    /// the lobby, and runs the player's start placement.
    /// </summary>
    public void AllowAsyncOperation()
    {
        if (async != null)
        {
            async.allowSceneActivation = true;
        }

        if (GUIManager.instance)
        {
            GUIManager.instance.SetActiveForGame(SceneManager.GetActiveScene().name == LobbyScene);
        }

        if (PlayerScenePosition.Instance)
        {
            PlayerScenePosition.Instance.LaunchStart();
        }
    }

    /// <summary>
    /// True unblocks and shows the persistent player and skill objects; false blocks and hides
    /// them. Each step is skipped when its instance is absent.
    /// </summary>
    private void SetActivDontDestroyAtLoad(bool _activ)
    {
        if (PlayerManager.Instance != null)
        {
            if (!_activ)
            {
                PlayerManager.Instance.Block();
            }
            else
            {
                PlayerManager.Instance.Unblock();
            }
            PlayerManager.Instance.gameObject.SetActive(_activ);
        }
        if (SkillManager.Instance != null)
        {
            SkillManager.Instance.gameObject.SetActive(_activ);
        }
    }
}
