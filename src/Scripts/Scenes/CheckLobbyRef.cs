/*
 * Wires lobby buttons to LoadSceneManager by GameObject name: Play starts a new game, Load loads
 * the main save, and Quit exits. Objects with other names get no listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckLobbyRef : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> activObject;

    private void Start()
    {
        foreach (GameObject activeObject in activObject)
        {
            Button button = activeObject.GetComponent<Button>();

            switch (activeObject.name)
            {
                case "Play":
                    button.onClick.AddListener(LoadSceneManager.Singleton.NewGame);
                    break;
                case "Load":
                    button.onClick.AddListener(LoadSceneManager.Singleton.LoadGame);
                    break;
                case "Quit":
                    button.onClick.AddListener(LoadSceneManager.Singleton.LeaveApp);
                    break;
            }
        }
    }
}
