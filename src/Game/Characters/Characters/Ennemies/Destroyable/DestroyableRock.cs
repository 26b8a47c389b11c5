/*
 * A breakable rock that a SPECIAL attack destroys through its Animator and an audio cue. It also
 * has a manual save slot. Save copies the destroyed flag, and Load restores it, reapplying the
 * animator flag, the active state and all colliders. This class never calls its public collider
 * and Destroy methods itself.
 */
using UnityEngine;
using FightFeedBack;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animator))]
public class DestroyableRock : MonoBehaviour, IDamageable, ISaveable
{
    private Collider trigger;
    private Animator animator;
    private Collider[] childrenColliders;
    private AudioSource audio_rock;

    /// <summary>
    /// Snapshot written by Save and read back by Load. It stays false until the first Save.
    /// </summary>
    private bool destroyedStateSave;

    private bool isDestroyed;

    private void Awake()
    {
        trigger = GetComponent<Collider>();
        animator = GetComponent<Animator>();
        audio_rock = GetComponent<AudioSource>();
        // GetComponentsInChildren also returns this object's own collider, so toggling the
        // children also toggles the trigger.
        childrenColliders = GetComponentsInChildren<Collider>();
    }

    private void OnEnable()
    {
        // OnEnable runs after Awake, so the animator is already cached. Reapplying the flag here
        // keeps the animation matching isDestroyed whenever the object is switched back on.
        animator.SetBool("destroyed", isDestroyed);
    }

    public void EnableChildrenColliders()
    {
        foreach (var col in childrenColliders)
        {
            col.enabled = true;
        }
    }
    public void DisableChildrenColliders()
    {
        foreach (var col in childrenColliders)
        {
            col.enabled = false;
        }
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
    }

    void IDamageable.TakeDammage(DamageFeedBack _damageFeedBack)
    {
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.SPECIAL)
        {
            trigger.enabled = false;
            isDestroyed = true;
            audio_rock.Play();
            animator.SetBool("destroyed", true);
        } 
    }

    int IDamageable.HealthPoint
    {
        get
        {
            return 0;
        }
    }

    int IDamageable.HealthPointMax
    {
        get
        {
            return 0;
        }
    }

    bool ISaveable.AutoSave
    {
        get
        {
            return false;
        }
    }

    void ISaveable.Save()
    {
        destroyedStateSave = isDestroyed;
    }

    void ISaveable.Load()
    {
        isDestroyed = destroyedStateSave;
        animator.SetBool("destroyed", isDestroyed);
        // A restored rock is shown or hidden, and its trigger enabled or disabled, to match the
        // saved state.
        gameObject.SetActive(!isDestroyed);
        trigger.enabled = !isDestroyed;

        if (isDestroyed)
        {
            DisableChildrenColliders();
        }
        else
        {
            EnableChildrenColliders();
        }
    }
}
