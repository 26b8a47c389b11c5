/*
 * Chain that the player holds and pulls back along local Z. Interact only arms it. While Interact
 * is held, Update locks the player in front of the chain. While Vertical is negative, it grows
 * offset_BackChain at pullSpeed and moves the chain by that amount. On release, the chain rewinds
 * at backSpeed while a timer sound speeds up. IsFinnish is set once offset_BackChain reaches 20.
 * It is cleared when the chain has rewound to 0, which also stops every sound and sets Door's Open
 * bool to false.
 */
using UnityEngine;

public class SinkChain : MonoBehaviour, IInteractable, ISaveable
{
    [SerializeField]
    private Animator Door;

    [SerializeField]
    public float offset_BackChain = 0f;
    [SerializeField]
    private float offset_Chain = 0f;

    private AudioSource audioSource_Door;
    private AudioSource audioSource_Chain;
    private AudioSource audioSource_Time;

    bool OneAudioN1 = false;
    bool OneAudioN2 = false;


    [SerializeField]
    private Vector3 forwadPos;
    private float startZPosition = 0f;
    private float backSpeed = 0f;
    private float pullSpeed = 0f;
    private float timer = 0f;

    private bool isActive = false;
    private bool interacting = false;
    private bool isPulled = false;
    [SerializeField] private float pullTime = 5f;
    [SerializeField] private float backTime = 5f;
    [SerializeField] private float endZPosition = 19f;

    public bool IsFinnish = false;

    private bool oneTimeAudioN1 = true;
    private bool oneTimeAudioN2 = true;

    private void Start()
    {
        startZPosition = transform.localPosition.z;
        // Speed is distance over time. For example, start z 24, end 19 and pullTime 5 give 1 unit
        // per second.
        pullSpeed = (startZPosition - endZPosition) / pullTime; 
        backSpeed = (startZPosition - endZPosition) / backTime;
    }

    private void Awake()
    {
        // Children 0, 1 and 2 must hold the door, chain and timer AudioSources, in that order.
        audioSource_Door = transform.GetChild(0).GetComponentInChildren<AudioSource>();
        audioSource_Chain = transform.GetChild(1).GetComponentInChildren<AudioSource>();
        audioSource_Time = transform.GetChild(2).GetComponentInChildren<AudioSource>();
    }

    #region ISaveable
    //Properties
    bool ISaveable.AutoSave => true;

    //Methods
    void ISaveable.Save()
    {
    }
    void ISaveable.Load()
    {
    }

    #endregion

    void IInteractable.Interact()
    {

        interacting = true;
    }

    private void Update()
    {
        // While pulling, the chain loop sound starts once. When the pull stops, both start flags
        // are set again, and the sound stops if the chain is still held.
        if (isPulled)
        {
            if (oneTimeAudioN1)
            {
                audioSource_Chain.Play();
                audioSource_Chain.loop = true;
                oneTimeAudioN1 = false;
            }
        }
        else
        {
            oneTimeAudioN2 = true;
            oneTimeAudioN1 = true;

            if (isActive)
            {
                audioSource_Chain.Stop();
                audioSource_Chain.loop = false;
            }  
        }

        // Holding starts only after Interact has been called. Releasing the button clears both
        // flags.
        if (Input.GetButton("Interact") && interacting)
        {
            isActive = true;
            PlayerManager.Instance.Animator.SetBool("leverPull", isActive);
        }

        if(Input.GetButton("Interact") == false)
        {
            isActive = false;
            interacting = false;
            PlayerManager.Instance.Animator.SetBool("leverPull", isActive);
        }

        if(isActive)
        {

            // The pull continues while the chain is still short of endZPosition. The last step can
            // pass it by up to one frame's movement.
            if (Input.GetAxis("Vertical") < 0f && endZPosition < (startZPosition - offset_BackChain))
            { 
                isPulled = true;
                offset_BackChain += pullSpeed * Time.deltaTime;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, startZPosition - offset_BackChain);
                OneAudioN2 = false;
            }
            
            else
            {
                isPulled = false;
            }

            // On each frame the player is turned to forwadPos and moved to the chain's X and Z
            // plus offset_Chain, keeping its own height.
            PlayerManager.Instance.transform.forward = forwadPos;

            PlayerManager.Instance.transform.position = new Vector3(transform.position.x, PlayerManager.Instance.transform.position.y, transform.position.z + offset_Chain );
        }
        else
        {
            // Released: the chain rewinds toward its start, and the timer sound's pitch rises by
            // 0.1 for every 9 s of rewinding.
            if(offset_BackChain > 0f)
            {
                if (oneTimeAudioN2)
                {
                    audioSource_Chain.Play();
                    audioSource_Chain.loop = true;
                    oneTimeAudioN2 = false;
                }

                offset_BackChain -= backSpeed * Time.deltaTime;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, startZPosition - offset_BackChain);

                timer += Time.deltaTime;

                if (timer > 9f)
                {
                    audioSource_Time.pitch += 0.1f;

                    timer = 0f;
                }
            }
            else
            {
                // Clamps any undershoot so the test below sees exactly 0.
                offset_BackChain = 0f;
            }
        }

        // Runs on every frame while the chain is at rest. OneAudioN2 is false after a pull, and
        // also on the first frame, so the door sound plays once each time the chain comes back to
        // rest.
        if(offset_BackChain == 0f)
        {
            audioSource_Chain.Stop();
            audioSource_Chain.loop = false;
            audioSource_Time.Stop();
            audioSource_Time.loop = false;
            audioSource_Time.pitch = 1f;
            IsFinnish = false;
            Door.SetBool("Open", false);

            if(!OneAudioN2)
            {
                audioSource_Door.Play();
                OneAudioN1 = false;
                OneAudioN2 = true;
            }
        }

        // offset_BackChain must reach 20, so this needs startZPosition - endZPosition to be about
        // 20 or more.
        if (offset_BackChain >= 20f && !IsFinnish)
        {
            audioSource_Time.Play();
            audioSource_Time.loop = true;
            IsFinnish = true;
        }
    }

}
