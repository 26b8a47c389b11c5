/*
 * Toggle lever that mirrors its Animator's IsActivated bool into the public isActivated field.
 * Interact decides the new state from the animator's current value rather than from the field.
 * Save and Load keep a copy in a private field. AutoSave is false.
 */
using UnityEngine;

public class LeverForEnigma : MonoBehaviour, IInteractable, ISaveable
{
    public bool isActivated = false;

    private bool activateStateSave = false;

    private Animator anim;
    void IInteractable.Interact()
    {
        if(anim.GetBool("IsActivated") == false)
        {
            isActivated = true;
            anim.SetBool("IsActivated", true);
        }
        else if(anim.GetBool("IsActivated") == true)
        {
            isActivated = false;
            anim.SetBool("IsActivated", false);
        }
    }

    #region ISaveable
    //Properties
    bool ISaveable.AutoSave => false;

    //Methods
    void ISaveable.Save()
    {
        activateStateSave = isActivated;
    }

    void ISaveable.Load()
    {
        anim.SetBool("IsActivated", activateStateSave);
        isActivated = activateStateSave;
    }

    #endregion

    void Start()
    {
        // anim is cached only here, so Interact and Load need Start to have run first.
        anim = GetComponent<Animator>();
    }
}
