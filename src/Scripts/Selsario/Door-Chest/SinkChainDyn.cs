/*
 * Chain pulled in world space. Interact makes its Rigidbody kinematic, straightens its rotation
 * and records where the chain end and the player are. While interacting, a negative Vertical moves
 * the chain and ChainEnd toward +Z at one unit per second, up to maxBack (3.85). The player is
 * kept 1.75 units past the chain on Z. Releasing Interact gives physics back and rewinds both at
 * the same rate. Once a rewind step would take currentBack below zero, both snap to their saved
 * positions.
 */
using UnityEngine;

public class SinkChainDyn : MonoBehaviour, IInteractable
{
    [SerializeField]
    private Animator Door;
    [SerializeField]
    private float endYPosition;
    [SerializeField]
    private GameObject ChainEnd;

    private bool isInteracting;
    private bool isRewinding;

    private Vector3 saveStartingTransform;
    private Vector3 saveStartingTransformEndChain;
    private Vector3 saveStartingTransformPlayer;

    private float backSpeed;
    private float pullSpeed;
    private float currentBack;
    private float timeDeb;

    
    [SerializeField] private float pullTime = 5f;
    [SerializeField] private float backTime = 5f;
    private float maxBack = 3.85f;

    // Start is called before the first frame update
    void Start()
    {
        // Saved once here, so every rewind snaps back to the Start position rather than to the
        // position at Interact.
        saveStartingTransform = transform.position;
    }

    void IInteractable.Interact()
    {
        isInteracting = true;
        GetComponent<Rigidbody>().isKinematic = true;

        saveStartingTransformPlayer = PlayerManager.Instance.transform.position;
        saveStartingTransformEndChain = ChainEnd.transform.position;

        transform.rotation = Quaternion.Euler(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Any release of the button starts a rewind and makes the player's Rigidbody
        // non-kinematic.
        if(Input.GetButtonUp("Interact"))
        {
            isInteracting = false;
            GetComponent<Rigidbody>().isKinematic = false;
            PlayerManager.Instance.GetComponent<Rigidbody>().isKinematic = false;
            isRewinding = true;
        }

        if(isInteracting)
        {
            float t = Time.deltaTime;

            // Each step adds t, so currentBack counts seconds pulled, which equals the distance
            // moved at 1 unit per second.
            if (Input.GetAxis("Vertical") < 0 && currentBack + t < maxBack)
            {
                transform.position -= new Vector3(0f, 0f, -1f) * t;
                ChainEnd.transform.position -= new Vector3(0f, 0f, -1f)*t;
                currentBack += t;
            }

            PlayerManager.Instance.transform.position = new Vector3(PlayerManager.Instance.transform.position.x, PlayerManager.Instance.transform.position.y, transform.position.z + 1.75f);

        }

        if(isRewinding)
        {
            float t = Time.deltaTime;

            // Rewinds at the same 1 unit per second. The final partial step is replaced by the
            // snap to the saved positions.
            if(currentBack - t > 0)
            {
                transform.position += new Vector3(0f, 0f, -1f) * t;
                ChainEnd.transform.position += new Vector3(0f, 0f, -1f) * t;
                currentBack -= t;
            }
            else
            {
                timeDeb = 0f;
                currentBack = 0f;
                transform.position = saveStartingTransform;
                ChainEnd.transform.position = saveStartingTransformEndChain;
                isRewinding = false;
            }
        }
        
    }
}
