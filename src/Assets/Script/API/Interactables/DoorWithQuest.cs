/*
 * Fires the "OpenPyra" trigger on interaction once the quest book holds the required quest. At
 * Start it fires the trigger on the parent Animator when animEnded is already set.
 */
using UnityEngine;

public class DoorWithQuest : MonoBehaviour, IInteractable,ISaveable
{
    [SerializeField]
    QuestInfo questNeeded = null;

    public bool animEnded = false;
    // Start is called before the first frame update
    void Start()
    {
        if(animEnded)
            gameObject.GetComponentInParent<Animator>().SetTrigger("OpenPyra");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void IInteractable.Interact()
    {
        if(QuestsManager.instance.BookContain(questNeeded))
        {
            gameObject.GetComponent<Animator>().SetTrigger("OpenPyra");
        }
    }

    /// <summary>
    /// Sets the flag that Start reads to replay the opening.
    /// </summary>
    void AnimEnd()
    {
        animEnded = true;
    }

    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
    }

    void ISaveable.Load()
    {
    }
}
