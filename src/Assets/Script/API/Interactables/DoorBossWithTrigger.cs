/*
 * Keeps a boss door open until the player first enters the trigger, which closes it with a sound.
 * Each frame, once the door is closed and the boss object is inactive, it reopens with the same
 * sound.
 */
using UnityEngine;

public class DoorBossWithTrigger : MonoBehaviour
{
    [SerializeField] GameObject boss;

    AudioSource audioSource_DoorBossOpen;

    Animator anim;

    bool triggerIsUsed;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        audioSource_DoorBossOpen = GetComponentInChildren<AudioSource>();

        anim.SetBool("Open", true);
    }

    // Update is called once per frame
    void Update()
    {

        if (boss.gameObject.activeSelf == false && !anim.GetBool("Open"))
        {
            anim.SetBool("Open", true);
            audioSource_DoorBossOpen.Play();
        }
        // Reopens a door found closed while the trigger is still unused, so only the player's
        // entry keeps it shut.
        if (triggerIsUsed == false && !anim.GetBool("Open"))
        {
            audioSource_DoorBossOpen.Play();
            anim.SetBool("Open", true);
        }

    }

    private void OnTriggerEnter(Collider other)
    {

        if (triggerIsUsed == false && other.CompareTag("Player"))
        {
            anim.SetBool("Open", false);
            audioSource_DoorBossOpen.Play();
            triggerIsUsed = true;
        }

    }
}
