/*
 * Plays short camera cutscenes when puzzle or progress flags change. Each cutscene enables a
 * Cinemachine virtual camera, blocks the player and hands control back after a timer. Update polls
 * the sources in turn: Coupole, SinkChain, the key's GiveKey, EnigmaLever, KeyBunch and the boss's
 * EnemyData. Each sequence has its own timer and a one-time flag. Because its condition also
 * accepts timer > 0, a sequence keeps running after its flag clears, until the timer resets. All
 * cameras except S11 are read from the first seven children in Start, so child order matters.
 */
using Cinemachine;
using UnityEngine;

public class Camera_FeedBack_Manager : MonoBehaviour
{
    private CinemachineVirtualCamera virtualCameraS3;
    private CinemachineVirtualCamera virtualCameraS4;
    private CinemachineVirtualCamera virtualCameraS7;
    private CinemachineVirtualCamera virtualCameraS8;
    private CinemachineVirtualCamera virtualCameraS9;
    private CinemachineVirtualCamera virtualCameraS10;
    private CinemachineVirtualCamera virtualCameraS12;


    [SerializeField] private Animator Door2to4;
    [SerializeField] private Animator Door4to5;


    [SerializeField] private CoupoleTrigger Coupole;
    [SerializeField] private SinkChain SinkChain;
    [SerializeField] private GameObject Chest;
    [SerializeField] private GameObject Key;
    [SerializeField] private GameObject Boss;
    [SerializeField] private GameObject virtualCameraS11;

    private AudioSource audioSource_Door;

    private float timerS3 = 0f;
    private float timerS4 = 0f;
    private float timerS7 = 0f;
    private float timerS8 = 0f;
    private float timerS9 = 0f;
    private float timerS12 = 0f;

    private bool oneTimeS3 = true;
    private bool oneTimeS4 = true;
    private bool oneTimeS4Audio = true;
    private bool oneTimeS7 = true;
    /// <summary>
    /// Stage flags for the lever sequence: [0] the first camera has opened, [1] the body key was
    /// already held at 2 s, [2] the foot key was already held at 4 s.
    /// </summary>
    private bool[] oneTimeS8;
    private bool oneTimeS9 = true;
    private bool oneTimeS1011 = true;
    private bool oneTimeS12 = true;


    /// <summary>
    /// True while Door4to5 still has to open for the current SinkChain completion. It is cleared
    /// when the door opens and set again when SinkChain.IsFinnish goes false.
    /// </summary>
    private bool IsDoorOpen = true;
    // Start is called before the first frame update
    void Start()
    {
        oneTimeS8 = new bool[3];

        for (int i = 0; i < 3; i++)
        {
            oneTimeS8[i] = false;
        }

        audioSource_Door = transform.GetComponentInChildren<AudioSource>();

        // Fixed mapping: children 0 to 6 are S3, S4, S7, S8, S9, S10 and S12, in that order.
        virtualCameraS3 = gameObject.transform.GetChild(0).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS4 = gameObject.transform.GetChild(1).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS7 = gameObject.transform.GetChild(2).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS8 = gameObject.transform.GetChild(3).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS9 = gameObject.transform.GetChild(4).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS10 = gameObject.transform.GetChild(5).GetComponent<CinemachineVirtualCamera>();
        virtualCameraS12 = gameObject.transform.GetChild(6).GetComponent<CinemachineVirtualCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        // These checks log on every frame while a reference is missing, and Update carries on.
        if(Door2to4 == null)
        {
            Debug.LogError("Reference DoorWithNothing2to4");
        }

        if (Door4to5 == null)
        {
            Debug.LogError("Reference DoorWithNothing4to5");
        }

        if(Chest == null)
        {
            Debug.LogError("Reference Cheststones8");
        }

        // Trace: on the first frame the S3 camera turns on and the player is blocked. After 1 s
        // the door opens with its sound. After 3 s control returns, and timerS3 = 0 ends the
        // sequence for good, because oneTimeS3 is already false.
        if (Coupole.IsFinnish && (oneTimeS3 || timerS3 > 0f))
        {

            timerS3 += Time.deltaTime;

            if (oneTimeS3)
            {
                virtualCameraS3.gameObject.SetActive(true);

                GUIManager.instance.canMove = false;

                PlayerManager.Instance.Block();

                // Set again on each frame before the 1 s mark, so the door sound plays once, when
                // the door opens.
                oneTimeS4Audio = true;
            }


            if (timerS3 > 1f && oneTimeS3)
            {
                if (oneTimeS4Audio)
                {
                    audioSource_Door.Play();
                }
                Door2to4.SetBool("Open", true);

                oneTimeS3 = false;

                oneTimeS4Audio = false;
            }


            if (timerS3 > 3f)
            {
                virtualCameraS3.gameObject.SetActive(false);

                GUIManager.instance.canMove = true;

                PlayerManager.Instance.Unblock();
                timerS3 = 0f;
            }


        }

        // This sequence can repeat: each time the chain completes again, the door sound and Open
        // bool fire again at 1.5 s. The camera and Block happen only the first time, because
        // oneTimeS4 is never set back to true.
        if (SinkChain.IsFinnish && (IsDoorOpen || timerS4 > 0f))
        {
            timerS4 += Time.deltaTime;

            if (oneTimeS4)
            {
                virtualCameraS4.gameObject.SetActive(true);

                PlayerManager.Instance.Block();
                oneTimeS4 = false;
            }


            if (timerS4 > 1.5f && IsDoorOpen)
            {
                audioSource_Door.Play();
                Door4to5.SetBool("Open", true);
                IsDoorOpen = false;
            }
            // Control returns at 3 s. The timer resets at the same point, so the sequence then
            // waits for IsDoorOpen to become true again.
            if (timerS4 > 3f && !IsDoorOpen)
            {
                virtualCameraS4.gameObject.SetActive(false);

                PlayerManager.Instance.Unblock();
                
            }

            if (timerS4 > 3f)
            {
                timerS4 = 0f;
            }


        }
        else if (SinkChain.IsFinnish == false)
        {
            IsDoorOpen = true;
        }

        // GiveKey is fetched on every frame. A 2.5 s camera plays once after isTake becomes true.
        if (Key.GetComponent<GiveKey>().isTake && (oneTimeS7 || timerS7 > 0f))
        {
            timerS7 += Time.deltaTime;

            if (oneTimeS7)
            {
                virtualCameraS7.gameObject.SetActive(true);

                GUIManager.instance.canMove = false;

                PlayerManager.Instance.Block();

                oneTimeS7 = false;
            }


            if (timerS7 > 2.5f)
            {
                virtualCameraS7.gameObject.SetActive(false);

                GUIManager.instance.canMove = true;

                PlayerManager.Instance.Unblock();

                timerS7 = 0f;
            }
        }

        // Lever puzzle sequence, shown at most once because oneTimeS1011 clears when it completes.
        // From 2 s it switches to the S10 camera, and from 4 s to the S11 camera, unless the
        // matching boss key part is already held; in that case only the stage flag is set. At 6 s
        // every camera closes and control returns.
        if (EnigmaLever.Instance.IsFinnish && oneTimeS1011)
        {
            timerS8 += Time.deltaTime;

            
            if (!oneTimeS8[0])
            {
                virtualCameraS8.gameObject.SetActive(true);

                GUIManager.instance.canMove = false;

                PlayerManager.Instance.Block();

                oneTimeS8[0] = true;
            }

            if (timerS8 >= 2f && !oneTimeS8[1])
            {
                if (KeyBunch.Instance.HaveBossKeyBody == true)
                {
                    oneTimeS8[1] = true;
                }
                else
                {
                    virtualCameraS8.gameObject.SetActive(false);

                    virtualCameraS10.gameObject.SetActive(true);
                }
            }

            if (timerS8 >= 4f && !oneTimeS8[2])
            {
                if (KeyBunch.Instance.HaveBossKeyFoot == true)
                {
                    oneTimeS8[2] = true;
                }
                else
                {
                    virtualCameraS10.gameObject.SetActive(false);

                    virtualCameraS11.gameObject.SetActive(true);
                }
            }

            if (timerS8 >= 6f && oneTimeS1011)
            {
                virtualCameraS8.gameObject.SetActive(false);

                virtualCameraS10.gameObject.SetActive(false);

                virtualCameraS11.gameObject.SetActive(false);

                GUIManager.instance.canMove = true;

                PlayerManager.Instance.Unblock();

                timerS8 = 0f;

                oneTimeS1011 = false;
            }
        }
        else if (EnigmaLever.Instance.IsFinnish == false && timerS8 > 0f)
        {
            timerS8 = 0f;

            virtualCameraS8.gameObject.SetActive(false);

            virtualCameraS10.gameObject.SetActive(false);

            virtualCameraS11.gameObject.SetActive(false);

            GUIManager.instance.canMove = true;

            PlayerManager.Instance.Unblock();
        }

        // Runs once when HaveKeyWithCount reports three KeyBoss keys, with a 2 s camera.
        if (KeyBunch.Instance.HaveKeyWithCount("KeyBoss", 3) && (oneTimeS9 || timerS9 > 0f))
        {
            timerS9 += Time.deltaTime;

            if (oneTimeS9)
            {
                virtualCameraS9.gameObject.SetActive(true);

                GUIManager.instance.canMove = false;

                PlayerManager.Instance.Block();

                oneTimeS9 = false;
            }


            if (timerS9 > 2f)
            {
                virtualCameraS9.gameObject.SetActive(false);

                GUIManager.instance.canMove = true;

                PlayerManager.Instance.Unblock();

                timerS9 = 0f;
            }
        }

        // Boss death: the camera opens 1.5 s after health reaches zero and closes after 2 s, so it
        // shows for about half a second.
        if (Boss.GetComponent<EnemyData>().healthPoint <= 0 && (oneTimeS12 || timerS12 > 0f))
        {
            timerS12 += Time.deltaTime;

            if(timerS12 > 1.5f)
            {
                if (oneTimeS12)
                {
                    virtualCameraS12.gameObject.SetActive(true);

                    GUIManager.instance.canMove = false;

                    PlayerManager.Instance.Block();

                    oneTimeS12 = false;
                }


                if (timerS12 > 2f)
                {
                    virtualCameraS12.gameObject.SetActive(false);

                    GUIManager.instance.canMove = true;

                    PlayerManager.Instance.Unblock();

                    timerS12 = 0f;
                }
            }

        }
    }
}
