/*
 * Holds the skills on a single persistent object. Awake keeps the first instance across scene
 * loads and destroys any later copy's GameObject. Start collects every ISkill component on this
 * object and selects the one at index 0. Update deactivates an active skill on Cancel, and
 * activates an inactive one on Activate when the GUI is not paused. Before activating, it sets
 * isCircleTemporaryDiabled, which each skill clears. Unlock flags can be copied to shadow fields
 * and back through ISaveable.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour, ISaveable
{
    private static SkillManager instance = null;
    public static SkillManager Instance { get { return instance; } }

    private ISkill[] skills = null;
    private ISkill selectedSkill = null;
    private int selectedSkillIndex = 0;

    /// <summary>
    /// Set just before Activate is called. The skills' Activate or Deactivate methods reset it to
    /// false.
    /// </summary>
    public bool isCircleTemporaryDiabled = false;

    [SerializeField]
    private bool UnlockExplosionBreath = false;
    /// <summary>
    /// Returns the unlock flag itself: true means the breath is unlocked, and SkillExplosiveBreath
    /// refuses to fire while it is false.
    /// </summary>
    public bool ExplosiveBreathLock
    {
        get { return UnlockExplosionBreath; }
        set { UnlockExplosionBreath = value; }
    }

    [SerializeField]
    private bool UnlockFireBall = false;
    public bool FireballLock
    {
        get { return UnlockFireBall; }
        set { UnlockFireBall = value; }
    }

    private bool UnlockExplosionBreathSave = false;
    private bool UnlockFireBallSave = false;

    public SkillExplosiveBreath ExplosiveBreath
    {
        get { return GetComponent<SkillExplosiveBreath>(); }
    }

    public SkillFireball FireBall
    {
        get { return GetComponent<SkillFireball>(); }
    }

    private void Awake()
    {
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
        skills = GetComponents<ISkill>();

        if (skills != null)
        {
            selectedSkill = skills[selectedSkillIndex];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(selectedSkill != null)
        {
            if(selectedSkill.IsActive && Input.GetButtonDown("Cancel"))
            {
                selectedSkill.Deactivate();
            }
            if((!selectedSkill.IsActive && Input.GetButtonDown("Activate")) && !GUIManager.instance.CheckPaused() )
            {
                // Reads the fireball component directly whatever skill is selected, so this object
                // must carry a SkillFireball. While the fireball is on its second step, the flag
                // is not set.
                if (!GetComponent<SkillFireball>().isOnSecondStep)
                {
                    isCircleTemporaryDiabled = true;
                }
                selectedSkill.Activate();
            }
        }
    }

    public int SkillCount
    {
        get
        {
            if (skills != null)
            {
                return skills.Length;
            }
            else { return 0; }
        }
           
    }

    public ISkill[] Skills
    {
        get { return skills; }
    }

    public ISkill SelectedSkill
    {
        get { return selectedSkill; }
    }

    public int SelectedSkillIndex
    {
        get { return selectedSkillIndex; }
    }

    public void SelectSkill(int _skillIndex)
    {
        // Indexes outside the skills array leave the current selection unchanged.
        if(skills != null && _skillIndex >= 0 && _skillIndex < skills.Length)
        {
            selectedSkill = skills[_skillIndex];
            selectedSkillIndex = _skillIndex;
        }
    }

    bool ISaveable.AutoSave
    {
        get { return false; }
    }

    /// <summary>
    /// Copies the unlocks into fields of this object only. Load brings them back from the same
    /// fields, so the saved state lasts only as long as this object.
    /// </summary>
    void ISaveable.Save()
    {
        UnlockExplosionBreathSave = UnlockExplosionBreath;
        UnlockFireBallSave = UnlockFireBall;
    }

    void ISaveable.Load()
    {
        UnlockExplosionBreath = UnlockExplosionBreathSave;
        UnlockFireBall = UnlockFireBallSave;
    }
}
