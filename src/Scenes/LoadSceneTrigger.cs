/*
 * Starts an async load of the named scene the first time any collider enters this trigger; later
 * entries are ignored.
 */
using UnityEngine;

public class LoadSceneTrigger : MonoBehaviour
{
    [SerializeField]
    string loadSceneName;

    bool isLoaded;


    void OnTriggerEnter(Collider other)
    {
        if (!isLoaded)
        {
            LoadSceneManager.Singleton.LoadAsyncScene(loadSceneName);
            isLoaded = true;
        }
    }
}
