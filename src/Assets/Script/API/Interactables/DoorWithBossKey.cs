/*
 * Opens a locked door on interaction while KeyBunch reports the boss key, driving the parent
 * Animator's "Open" and this object's "Locked" parameters. Save stores a snapshot of the open
 * state and layer. Load writes the snapshot back and re-applies both animator parameters, locking
 * the door again when the saved state was closed.
 */
using System;
using UnityEngine;

public class DoorWithBossKey : MonoBehaviour, IInteractable, ISaveable
{
    private AudioSource audioSource_DoorOpen;
    private AudioSource audioSource_Lock;
    private Boolean OneAudio;
    private bool isOpen = false;
    private bool openStateSave;
    private int layerSave;

    private void Awake()
    {
        this.audioSource_DoorOpen = this.transform.GetChild(3).GetComponent<AudioSource>();
        this.audioSource_Lock = this.transform.GetChild(4).GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Re-applies the open parameters whenever the object is enabled again, so an opened door
        // still shows as open.
        if (this.isOpen)
        {
            this.transform.parent.GetComponent<Animator>().SetBool("Open", true);
            this.gameObject.GetComponent<Animator>().SetBool("Locked", false);
        }
    }

    void IInteractable.Interact()
    {
        if (KeyBunch.Instance.HaveBossKey)
        {
            this.isOpen = true;
            this.transform.GetChild(0).gameObject.SetActive(true);
            this.transform.parent.GetComponent<Animator>().SetBool("Open", true);
            this.gameObject.GetComponent<Animator>().SetBool("Locked", false);

            // OneAudio limits the sounds and the switch to layer 0 to the first opening; it is not
            // part of the snapshot, so after a Load these do not repeat.
            if (this.OneAudio == false)
            {
                this.OneAudio = true;
                if (this.audioSource_DoorOpen != null)
                {
                    this.audioSource_DoorOpen.Play();
                    this.audioSource_Lock.Play();

                    // Layer 0 is set only when the door sound was found, because the change sits
                    // inside that null check.
                    this.gameObject.layer = 0;
                }
            }
        }

    }




    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
        this.openStateSave = this.isOpen;
        this.layerSave = this.gameObject.layer;
    }

    void ISaveable.Load()
    {
        this.isOpen = this.openStateSave;
        this.gameObject.layer = this.layerSave;
        this.transform.parent.GetComponent<Animator>().SetBool("Open", this.isOpen);
        this.gameObject.GetComponent<Animator>().SetBool("Locked", !this.isOpen);
    }
}
