/*
 * Watches five LeverForEnigma levers. When levers 1, 2 and 5 are activated while 3 and 4 are not,
 * it plays a reward sound and shows the hidden object go. One static instance persists across
 * scene loads, and Save and Load keep only whether the reward sound has played.
 */
using UnityEngine;

public class EnigmaLever : MonoBehaviour, ISaveable
{
    [SerializeField] GameObject levier1;
    [SerializeField] GameObject levier2;
    [SerializeField] GameObject levier3;
    [SerializeField] GameObject levier4;
    [SerializeField] GameObject levier5;


    static EnigmaLever instance = null;

    [SerializeField] GameObject go;

    AudioSource audioSource_Recompense;

    public bool IsFinnish = false;

    bool oneTimeKey = true;
    bool oneTime = true;
    bool oneTimeSave = true;

    public static EnigmaLever Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        // The first instance becomes the singleton and survives scene loads; any later one
        // destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        go.SetActive(false);
        audioSource_Recompense = GetComponentInChildren<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (levier1.GetComponent<LeverForEnigma>().isActivated && levier2.GetComponent<LeverForEnigma>().isActivated && !levier3.GetComponent<LeverForEnigma>().isActivated && !levier4.GetComponent<LeverForEnigma>().isActivated && levier5.GetComponent<LeverForEnigma>().isActivated && go.gameObject != null)
        {
            // oneTime plays the reward sound only once, unless Load restores an earlier value.
            if (oneTime)
            {
                audioSource_Recompense.Play();
                oneTime = false;
            }


            if (oneTimeKey)
            {
                go.SetActive(true);
                oneTimeKey = false;
                IsFinnish = true;
            }
        }

        else if (go.gameObject != null)
        {
         
            // Breaking the pattern clears IsFinnish and rearms the show step, but go stays active.
            oneTimeKey = true;
            IsFinnish = false;
        }

    }

    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    void ISaveable.Save()
    {
        oneTimeSave = oneTime;
    }

    void ISaveable.Load()
    {
        oneTime = oneTimeSave;
    }
}
