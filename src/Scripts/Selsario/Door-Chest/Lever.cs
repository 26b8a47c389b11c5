/*
 * Toggle lever that drives a list of door Animators. Interact flips isActivate and the lever's
 * IsActivated animation. Update writes the matching Open bool to every door on each frame, so the
 * doors follow isActivate, including after Load. Save and Load copy the state to and from a
 * private field. AutoSave is false. Start closes every door before the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lever : MonoBehaviour, IInteractable, ISaveable
{
    Animator anim;
    [SerializeField]
    List<Animator> Door;


    AudioSource audio;

    bool OneAudioOn = false;
    bool OneAudioOff = false;

    private bool isActivate = false;
    private bool activateStateSave = false;

    private void Start()
    {
        anim = GetComponent<Animator>();
        // Runs once per door, closing each one and clearing the state.
        for (int i = Door.Count, j = 0; j < i; j++)
        {
            isActivate = false;
            Door[j].SetBool("Open", false);
        }
    }

    private void Awake()
    {
        audio = transform.GetComponentInChildren<AudioSource>();
    }

    void Update()
    {
        int DoorLenght = Door.Count;

        if (isActivate == true)
        {
            for (int i = 0; i < DoorLenght; i++)
            {
                Door[i].SetBool("Open", true);
                // These flags are cleared on each frame while the lever is on or off, so the sound
                // guard in Interact lets the sound play on every toggle. With an empty Door list
                // the loops never run, so each sound plays only on the first switch in each
                // direction.
                OneAudioOn = false;
            }
        }
        else if (isActivate == false)
        {
            for (int i = 0; i < DoorLenght; i++)
            {
                Door[i].SetBool("Open", false);
                OneAudioOff = false;
            }
        }

    }




    void IInteractable.Interact()
    {
        if (isActivate == false)
        {
            isActivate = true;
            anim.SetBool("IsActivated", true);
            if (!OneAudioOn)
            {
                audio.Play();
            }
            OneAudioOn = true;
        }
        else if (isActivate == true)
        {
            isActivate = false;
            anim.SetBool("IsActivated", false);
            if(!OneAudioOff)
            {
                audio.Play();
            }
            OneAudioOff = true;
        }
    }

    #region ISaveable
    //Properties
    bool ISaveable.AutoSave => false;

    //Methods
    void ISaveable.Save() 
    {
        activateStateSave = isActivate;
    }

    void ISaveable.Load()
    {
        isActivate = activateStateSave;
        // Fetches the Animator directly, so Load works even before Start has cached anim.
        GetComponent<Animator>().SetBool("IsActivated", isActivate);
    }

    #endregion
}
