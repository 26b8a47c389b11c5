/*
 * On interaction, shows a localized notice and gives nbFragment boss-key fragments under the name
 * held in Key; the pickup then destroys or hides itself. haveToSave decides whether it is saved
 * automatically.
 */
using UnityEngine;

public class GiveKeyBoss : MonoBehaviour, IInteractable, ISaveable
{
    [SerializeField]
    private string Key;
    [SerializeField]
    private int nbFragment;
    [SerializeField]
    private bool haveToDestroy;
    [SerializeField]
    private bool haveToSave;

    void Start()
    {
        // Renames the object to Key, so the count added to KeyBunch is stored under that name.
        if (Key != null)
        {
            this.gameObject.name = Key;
        }
    }

    void IInteractable.Interact()
    {
        string message;
        if (LocalizationManager.CurrentLangue == LocalizationManager.Language.English)
        {
            message = "You have found a fragment of key !";
        }
        else
        {
            message = "Vous avez trouvé un morceau de clé !";
        }


        NotificationSystem.instance.Notify(message, GameObject.Find("MainUI").GetComponentInChildren<PlayerUIInfos>().KeyImg);

        // One pickup can add several fragments at once, set per object by nbFragment.
        KeyBunch.Instance.AddKey(this.gameObject.name, this.nbFragment);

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
        get { return this.haveToSave; }
    }

    void ISaveable.Save()
    {

    }

    void ISaveable.Load()
    {

    }
}
