using System.Collections;
using UnityEngine;

/// <summary>
/// Cinématique de téléportation jouée pendant le chargement d'une scène :
/// une fois jouée, elle laisse entrer la scène chargée (LoadSceneManager.AllowAsyncOperation)
/// </summary>
public class TeleportationManager : MonoBehaviour
{
    public static TeleportationManager instance;

    [SerializeField]
    private float cinematicDuration = 1f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    public void StartTpCinematic()
    {
        StartCoroutine(TpCinematic());
    }

    private IEnumerator TpCinematic()
    {
        if (GUIManager.instance)
        {
            GUIManager.instance.isTeleporting = true;
        }

        yield return new WaitForSecondsRealtime(cinematicDuration);

        LoadSceneManager.Singleton.AllowAsyncOperation();
    }

    public void StopTPCinematic()
    {
        if (GUIManager.instance)
        {
            GUIManager.instance.isTeleporting = false;
        }
    }
}
