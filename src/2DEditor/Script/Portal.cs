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
        boss = GameObject.Find("bossEarth").GetComponent<EarthBoss>();
    }

    void IInteractable.Interact()
    {
        if (sceneName == "Village")
        {
            if (SceneManager.GetActiveScene().name == "Pyramide" && boss.GetComponent<EnemyData>().healthPoint <= 0)
            {
                sceneName = "OutroScene";
            }
        }
        LoadSceneManager.Singleton.LoadAsyncScene(sceneName);
    }
}
