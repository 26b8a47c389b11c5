using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheckLobbyRef : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> activObject;

    private void Start()
    {
        foreach (GameObject x in activObject)
        {
            Button b = x.GetComponent<Button>();

            switch (x.name)
            {
                case "Play":
                    b.onClick.AddListener(LoadSceneManager.Singleton.NewGame);
                    break;
                case "Load":
                    b.onClick.AddListener(LoadSceneManager.Singleton.LoadGame);
                    break;
                case "Quit":
                    b.onClick.AddListener(LoadSceneManager.Singleton.LeaveApp);
                    break;
            }
        }
    }
}
