/*
 * Spike trap driven by the Animator. When a Player- or Statue-tagged collider enters its trigger,
 * it raises the spikes and plays the on sound. When such a collider leaves, it lowers them and
 * plays the off sound.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class TrapPic : MonoBehaviour
{
    private Animator anim;
    /// <summary>
    /// The new keyword hides the inherited Component member of the same name.
    /// </summary>
    new private AudioSource audio;

    [SerializeField]
    private AudioClip audioPicOn;
    [SerializeField]
    private AudioClip audioPicOff;

    private void Awake()
    {
        // The AudioSource may sit on this object or on any child.
        audio = this.GetComponentInChildren<AudioSource>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") || other.CompareTag("Statue"))
        {
            anim.SetBool("TrapActivated", true);
            // Swapping the clip before Play lets one source serve both sounds. A new play cuts off
            // the previous one.
            audio.clip = audioPicOn;
            audio.Play();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player") || other.CompareTag("Statue"))
        {
            anim.SetBool("TrapActivated", false);
            audio.clip = audioPicOff;
            audio.Play();
        }
    }
}
