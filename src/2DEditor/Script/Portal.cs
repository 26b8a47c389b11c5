/*
 * Loads the scene named in sceneName when the player interacts. If the portal leads to "Village"
 * from the "Pyramide" scene and the earth boss's health is zero or below, it loads "OutroScene"
 * instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour, IInteractable
{
    [SerializeField]
    public string sceneName;

    [SerializeField]
    private EarthBoss boss;

    void Start()
    {
        GameObject bossEarth = GameObject.Find("bossEarth");
        if (bossEarth != null)
        {
            boss = bossEarth.GetComponent<EarthBoss>();
        }
    }

    void IInteractable.Interact()
    {
        if (sceneName == "Village")
        {
            if (SceneManager.GetActiveScene().name == "Pyramide" && boss.GetComponent<EnemyData>().healthPoint <= 0)
            {
                // This overwrites the serialized field, so every later use of this portal also
                // loads the outro.
                sceneName = "OutroScene";
            }
        }
        LoadSceneManager.Singleton.LoadAsyncScene(sceneName);
    }
}
