/*
 * Refills the player on interaction: a health fountain restores health, an "all" fountain restores
 * health and mana, and any other restores mana. A single-use fountain works once, then a coroutine
 * ramps the material's "_Timer" value. Save and Load keep whether it was used. Loading an unused
 * state resets the shader value and shows the particles again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fontaine : MonoBehaviour, IInteractable, ISaveable
{
    GameObject ParticleFountain;
    AudioSource audio;
    [SerializeField]
    bool OnlyOneUse;
    [SerializeField]
    bool IfHealthFountain;
    [SerializeField]
    bool IfAllFountain;
    bool haveBeenUsed;

    bool haveBeenUsedSave;

    float Timer;
    Material mat;

    private void Awake()
    {
        this.ParticleFountain = GetComponentInChildren<ParticleSystem>().gameObject;

        this.audio = this.transform.GetComponentInChildren<AudioSource>();
    }

    void Start()
    {
        mat = gameObject.GetComponent<MeshRenderer>().material;
        this.ParticleFountain.GetComponent<ParticleSystem>().loop = true;
    }
    public void Interact()
    {
        // Passes when the fountain is reusable or has not been used yet.
        if ((this.OnlyOneUse == true && this.haveBeenUsed == false) || this.OnlyOneUse == false)
        {
            if (this.IfHealthFountain == true)
            {
                this.ParticleFountain.SetActive(false);
                this.audio.Play();
                PlayerManager.Instance.Info.GiveFullHealth();
            }
            else if (this.IfAllFountain == true)
            {
                // The all fountain leaves its particles visible, unlike the other two kinds.
                this.audio.Play();
                PlayerManager.Instance.Info.GiveFullHealth();
                PlayerManager.Instance.Info.GiveFullMana();
            }
            else
            {
                this.ParticleFountain.SetActive(false);
                this.audio.Play();
                PlayerManager.Instance.Info.GiveFullMana();
            }

            this.haveBeenUsed = true;

            if (this.OnlyOneUse == true)
            {
                StartCoroutine(TimerEmission(2));
            }
        }
    }


    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
        this.haveBeenUsedSave = this.haveBeenUsed;
    }

    void ISaveable.Load()
    {
        this.haveBeenUsed = this.haveBeenUsedSave;

        // mat is null until Start runs, so a Load before Start only restores the flag.
        if (this.haveBeenUsed == false && mat != null)
        {
            Timer = 0;
            mat.SetFloat("_Timer", 0);
            this.ParticleFountain.SetActive(true);
        }
    }

    IEnumerator TimerEmission(float _t)
    {
        bool Stop = false;
        while (Stop == false)
        {
            yield return new WaitForSeconds(0.02f);
            // Timer gains 0.01 every 0.02 seconds, so reaching 2 takes 200 steps, about four
            // seconds.
            Timer += 0.01f;
            mat.SetFloat("_Timer", Timer);
            if (Timer >= _t)
            {
                Stop = true;
            }
        }

        yield return 0;
    }
}
