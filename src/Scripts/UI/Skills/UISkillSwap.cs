/*
 * Switches which of two spell displays is drawn on top and which skill SkillManager has selected.
 * Each frame it dims the first group of images when mana cannot cover the fireball cost and shows
 * the step groups according to SkillManager's lock flags. On the SkillSwap button it starts the
 * animator; Swap flips the Canvas sorting orders, and EndOfAnim frees the button for the next
 * press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillSwap : MonoBehaviour
{
    

    public enum SkillOrder { fusroda, fire }

    private GameObject[] skill;
    private Animator animator;
    private bool animIsActive;

    [SerializeField]
    private GameObject[] firstStep;
    [SerializeField]
    private GameObject[] secondStep;

    private AudioSource fbClac;
    private SkillManager skillManager;

    private int lockStep;

    bool swap = true;

    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
        InitSkillOrder();

        fbClac = GetComponent<AudioSource>();

        animIsActive = false;

        ActiveStep(false, firstStep);
        ActiveStep(false, secondStep);

        skillManager = SkillManager.Instance;
    }

    // Update is called once per frame
    void Update ()
    {
        // Dimming runs before the lock check, so the colours are updated even on frames where
        // swapping is not allowed.
        if (PlayerManager.Instance.Info.Mana - SkillManager.Instance.FireBall.ManaCost < 0)
            FadeFirstStep(true);
        else
        {
            FadeFirstStep(false);
        }
        if (!StepManager()) return;
        // animIsActive stays true until EndOfAnim is called, so presses during an animation are
        // ignored.
        if (Input.GetButtonDown("SkillSwap") && !animIsActive && !SkillManager.Instance.FireBall.IsUse)
        {
            animator.SetBool("SwapState", swap);
            animator.SetTrigger("Swap");
            animIsActive = true;
        }
    }

    private void InitSkillOrder ()
    {
        skill = new GameObject[2];
        skill[0] = GameObject.Find("Spell_Fusroda");
        skill[1] = GameObject.Find("Spell_Fire");
    }

    private void SwapFireToFusroda ()
    {
        skill[1].GetComponent<Canvas>().sortingOrder = 0;
        skill[0].GetComponent<Canvas>().sortingOrder = 1;
    }

    private void SwapFusrodaToFire ()
    {
        skill[0].GetComponent<Canvas>().sortingOrder = 0;
        skill[1].GetComponent<Canvas>().sortingOrder = 1;
    }

    private SkillOrder SkillOrderSelected
    {
        get { return (skill[0].GetComponent<Canvas>().sortingOrder == 1 ? SkillOrder.fusroda : SkillOrder.fire); }
    }

    /// <summary>
    /// Returns true only when both ExplosiveBreathLock and FireballLock are set. If the first flag
    /// is cleared both groups are hidden; if only the second is cleared, only the second group is
    /// hidden.
    /// </summary>
    private bool StepManager()
    {
        if (skillManager == null) skillManager = SkillManager.Instance;
        if (skillManager.ExplosiveBreathLock) ActiveStep(true, firstStep);
        else
        {
            ActiveStep(false, firstStep);
            ActiveStep(false, secondStep);
            return false;
        }

        if (skillManager.FireballLock) ActiveStep(true, secondStep);
        else
        {
            ActiveStep(false, secondStep);
            return false;
        }
        return true;
    }

    private void ActiveStep(bool active, GameObject[] gArray)
    {
        foreach(GameObject g in gArray)
            g.SetActive(active);
    }
    
    private void FadeFirstStep(bool active)
    {
        foreach (GameObject g in firstStep)
        {
            if (active)
                g.GetComponent<Image>().color = new Color(0.25f, 0.25f, 0.25f, 1);
            else
                g.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// The selection is read back from the sorting orders rather than from swap. The first call,
    /// with swap true, puts the second display on top, sets swap to false and selects skill 1.
    /// </summary>
    public void Swap()
    {
        if (swap)
        {
            SwapFusrodaToFire();
            swap = false;
        }
        else
        {
            SwapFireToFusroda();
            swap = true;
        }
        fbClac.Play();

        if (SkillOrderSelected == SkillOrder.fusroda)
        {
            SkillManager.Instance.SelectSkill(0);
        }
        else
        {
            SkillManager.Instance.SelectSkill(1);
        }
    }

    public void EndOfAnim()
    {
        animIsActive = false;
    }
}
