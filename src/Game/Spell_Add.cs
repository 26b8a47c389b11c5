/*
 * An interactable pickup that unlocks explosive breath, fireball or both in the SkillManager. It
 * shows a notification in English or French and then hides itself.
 */
using UnityEngine;

public class Spell_Add : MonoBehaviour, IInteractable
{
    [SerializeField]
    private bool explosiveBreath;

    [SerializeField]
    private bool fireBall;

    [SerializeField]
    private Sprite notifyImage;

    public void Interact()
    {
        if(explosiveBreath == true)
        {
            SkillManager.Instance.ExplosiveBreathLock = true;
            if (LocalizationManager.CurrentLangue == LocalizationManager.Language.English)
                NotificationSystem.instance.Notify("Unlock explosive breath !", notifyImage);
            else
                NotificationSystem.instance.Notify("Souffle explosif débloqué !", notifyImage);
            // Deactivating the object does not end this call, so with both flags set, both skills
            // unlock and two notifications appear.
            gameObject.SetActive(false);
        }

        if (fireBall == true)
        {
            SkillManager.Instance.FireballLock = true;
            // Any language other than English gets the French text.
            if (LocalizationManager.CurrentLangue == LocalizationManager.Language.English)
                NotificationSystem.instance.Notify("Unlock fire ball !", notifyImage);
            else
                NotificationSystem.instance.Notify("Boule de Feu débloqué !", notifyImage);
            gameObject.SetActive(false);
        }
    }
}
