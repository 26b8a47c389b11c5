/*
 * On interaction, this key pickup shows a localized notice with the key icon, adds one key under
 * this object's name to KeyBunch, then destroys or hides itself. It is saved automatically only
 * when it is hidden rather than destroyed.
 */
using UnityEngine;

public class GiveKey : MonoBehaviour, IInteractable, ISaveable
{
    [SerializeField]
    private bool haveToDestroy = false;
    public bool ifCameraKey = false;
    public bool isTake = false;



    void Start()
    {
        // Cuts the name at the first '(' so copies share one key name; "Key (1)" becomes "Key "
        // with the space kept.
        this.gameObject.name = this.ParseName(this.gameObject.name);
    }

   

    void IInteractable.Interact()
    {
        string message;
        if (LocalizationManager.CurrentLangue == LocalizationManager.Language.English)
        {
            message = "You have found key !";
        }
        else
        {
            message = "Vous avez trouvé une clé !";
        }
        // Marks a camera key as taken.
        if (ifCameraKey)
        {
            isTake = true;
        }
        Debug.Log(GameObject.Find("MainUI").GetComponentInChildren<PlayerUIInfos>());
        NotificationSystem.instance.Notify(message, GameObject.Find("MainUI").GetComponentInChildren<PlayerUIInfos>().KeyImg);

        KeyBunch.Instance.AddKey(this.gameObject.name, 1);

        if (this.haveToDestroy)
        {
            Destroy(this.gameObject);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private string ParseName(string name)
    {
        string result = string.Empty;
        foreach (char c in name)
        {
            if (c != '(')
            {
                result += c;
            }
            else
            {
                return result;
            }
        }
        return result;
    }

    bool ISaveable.AutoSave
    {
        get { return !this.haveToDestroy; }
    }

    void ISaveable.Save()
    {

    }

    void ISaveable.Load()
    {

    }
}
