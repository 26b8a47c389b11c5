using UnityEngine;
using UnityEngine.UI;

public class KeyFeedback : MonoBehaviour {

    Text keyText;
    Animator animator;
    [SerializeField]
    GameObject[] keyBossPart;

    // Use this for initialization
    void Start ()
    {
        keyText = GetComponentInChildren<Text>();
        animator = GetComponentInChildren<Animator>();

        // The serialized array is replaced with the first three children of "BossKeyFeedback", in
        // child order. GameObject.Find only sees active objects, so that object must be active at
        // Start.
        keyBossPart = new GameObject[3];
        GameObject bossKeyUI = GameObject.Find("BossKeyFeedback");

        keyBossPart[0] = bossKeyUI.transform.GetChild(0).gameObject;
        keyBossPart[1] = bossKeyUI.transform.GetChild(1).gameObject;
        keyBossPart[2] = bossKeyUI.transform.GetChild(2).gameObject;
    }

    private void Update()
    {
        // The display is refreshed only when KeyBunch is flagged dirty. Clearing the flag here
        // hides the change from any other reader of it.
        if(KeyBunch.Instance.IsDirty)
        {
            KeyUpdate();
            KeyBunch.Instance.IsDirty = false;
        }        
    }

    private bool KeyIsCrafted
    {
        get
        {
            return this["KeyBoss_Foot"] && this["KeyBoss_Head"] && this["KeyBoss_Body"];
        }
    }

    public void KeyUpdate()
    {
        // Shows the count of "Key" followed by " x ".
        keyText.text = KeyBunch.Instance.HowKey("Key") + " x ";

        this["KeyBoss_Foot"] = KeyBunch.Instance.HaveKey("KeyBoss_Foot");
        this["KeyBoss_Head"] = KeyBunch.Instance.HaveKey("KeyBoss_Head");
        this["KeyBoss_Body"] = KeyBunch.Instance.HaveKey("KeyBoss_Body");

        // Fires the trigger on every refresh while all three parts are held, not only the first
        // time.
        if(KeyIsCrafted)
            animator.SetTrigger("CraftKey");
    }

    /// <summary>
    /// A password for property use this like a array for animation easier. each time use this, refresh keyBossPart array.
    /// </summary>
    /// <param name="key">pass the key name</param>
    /// <returns>RETURN : true or false if use the getter the method return the value</returns>
    bool this[string key]
    {
        get
        {
            // Child names must equal the key strings exactly. An unknown key gives index -1 and
            // throws.
            return keyBossPart[KeyBossPart(key)].activeSelf;
        }

        set
        {
            keyBossPart[KeyBossPart(key)].SetActive(value);
        }
    }

    /// <summary>
    /// return the ID of object.
    /// </summary>
    /// <param name="activeName">the key name (KeyBoss_Foot, KeyBoss_Head ...)</param>
    /// <returns>the id</returns>
    int KeyBossPart(string activeName)
    {
        // Linear search by GameObject name, returning -1 when nothing matches.
        int i = 0;

        foreach (GameObject go in keyBossPart)
        {
            if (go.name == activeName)
            {
                return i;
            }
            ++i;
        }
        return -1;
    }
}
