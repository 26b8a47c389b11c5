/*
 * Lights a puzzle piece when an object tagged "Statue" enters this trigger. If the statue stays
 * more than one second, it stops the rolling ball, swaps the ball's looping sound for the puzzle
 * sound, lights the ball and raises IsFinnish. Awake takes the two child audio sources that Update
 * and the trigger callbacks use. Start takes the materials used for emission feedback.
 */
using UnityEngine;

public class CoupoleTrigger : MonoBehaviour
{

    private AudioSource audioSource_Egnime;
    private AudioSource audioSource_Ball;
    /// <summary>
    /// Seconds a statue has stayed in the trigger; set back to zero whenever a statue leaves.
    /// </summary>
    float timer;
    bool oneTime = true;
    private Material mat;
    private Material matBall;
    public bool IsFinnish;
    private bool oneTimeAudio = true;
    [SerializeField]
    GameObject Balltoroll;
    // Start is called before the first frame update
    void Start()
    {
        mat = gameObject.GetComponentInParent<MeshRenderer>().material;
        matBall = Balltoroll.GetComponent<MeshRenderer>().material;
    }

    private void Awake()
    {
        audioSource_Egnime = gameObject.transform.GetChild(0).GetComponent<AudioSource>();
        audioSource_Ball = gameObject.transform.GetChild(1).GetComponent<AudioSource>();
    }
    private void Update()
    {
        // A squared speed above 0.04 means the ball moves faster than 0.2 units per second;
        // oneTimeAudio lets the looping sound start only once.
        if (Balltoroll.GetComponent<Rigidbody>().velocity.sqrMagnitude > .04f && oneTimeAudio)
        {
            audioSource_Ball.Play();
            audioSource_Ball.loop = true;
            oneTimeAudio = false;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Statue"))
        {
            mat.SetColor("_EmissionColor", new Color(0, 1, 1, 1));
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Statue"))
        {
            timer += Time.deltaTime;
            // oneTime makes completion happen once; leaving and re-entering restarts the count but
            // cannot fire it again.
            if (timer > 1 && oneTime)
            {
                Balltoroll.GetComponent<Rigidbody>().velocity = Vector3.zero;
                audioSource_Ball.Stop();
                audioSource_Ball.loop = false;
                audioSource_Egnime.Play();
                oneTime = false;
                IsFinnish = true;
                matBall.SetColor("_EmissionColor", new Color(0, 1, 1, 1));
            }
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Statue"))
        {
            timer = 0;
            mat.SetColor("_EmissionColor", new Color(1, 0, 0, 1));
        }
    }
}
