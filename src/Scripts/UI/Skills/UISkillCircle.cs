/*
 * Shows one button per skill on a ring and picks the one the right stick or mouse points at. The
 * JoyAxis getter updates the stored direction, turns the arrow toward it and returns the arc
 * cosine of its x and the arc sine of its y. SelectSkill maps those angles to a sector, and
 * SelectButton whitens that button and greys the previous one. When the object is disabled, the
 * chosen index goes to SkillManager and the direction resets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkillCircle : MonoBehaviour
{
    [SerializeField] private GameObject   circleSkillPrefabs;
    [SerializeField] private GameObject   contain;
    [SerializeField] private RectTransform  Arrow;
    private List<GameObject> skillCircleList;

    [SerializeField, Range(0f, 1f)] private float   deadSensibility;

    int rayon;
    int size;

    int skillSelected;
    bool isStoped;
    SkillManager skillManager;

    int previousSelect = -1;
    /// <summary>
    /// A joystick sets the direction outright, while mouse deltas are summed; every read of this
    /// property runs that update.
    /// </summary>
    Vector2 JoyAxis
    {
        get {
            float x = Input.GetAxis("CameraHorizontal");
            float y = Input.GetAxis("CameraVertical");
            if (x != 0 || y != 0)
            {
                if (InputPerso.isJoystick())
                {
                    joyAxis = new Vector2(x, y);
                }
                else
                {
                    joyAxis += new Vector2(x, y);
                }
            }
            if (Arrow != null)
            {
                Arrow.localRotation = Quaternion.Euler(0, 0, -Vector2.SignedAngle(joyAxis, Vector2.up));
            }
            return new Vector2(Mathf.Acos(joyAxis.normalized.x), Mathf.Asin(joyAxis.normalized.y));
        }
    }
    Vector2 joyAxis;

    void Awake ()
    {
        skillCircleList = new List<GameObject>();
    }

    void Start ()
    { 
        skillManager = SkillManager.Instance;

        InstanciateCircleSkill();

    }
    
    void OnDisable ()
    {
        skillManager.SelectSkill(skillSelected);
        joyAxis = Vector2.zero;
    }

    void Update ()
    {
        skillSelected = SelectSkill();
        SelectButton(skillSelected);
    }
    
    /// <summary>
    /// The radius is a sixth of the shorter screen side, rounded. On a 1920x1080 screen that gives
    /// 180, and with 4 skills size is 180 / 12 = 15, so buttons are 30 wide. Button i sits at angle
    /// Ratio(i), so the last skill lands at angle 0, on the right.
    /// </summary>
    void InstanciateCircleSkill ()
    {
        rayon = Screen.width > Screen.height ? Screen.height : Screen.width;
        rayon = Mathf.RoundToInt(rayon/6f);
        size = rayon / (skillManager.SkillCount * 3);
        contain.GetComponent<RectTransform>().sizeDelta = new Vector2(rayon*2, rayon*2);

        if (skillManager.SkillCount <= 0) Debug.LogWarning("Skill Library is empty or skill manager is fucked");

        for (int i = 0; i < contain.transform.childCount; i++) Destroy(contain.transform.GetChild(i).gameObject);

        for (int i = 0; i < skillManager.SkillCount; i++)
        {
            skillCircleList.Add(Instantiate(circleSkillPrefabs, contain.transform));
            skillCircleList[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Cos(Ratio(i)), Mathf.Sin(Ratio(i))) * rayon;

            skillCircleList[i].transform.GetChild(0).GetComponent<Image>().sprite = SkillManager.Instance.Skills[i].Sprite;

        }
        foreach (GameObject go in skillCircleList)
        {
            LayoutElement le = go.GetComponent<LayoutElement>();
            le.preferredWidth = size*2;
            le.preferredHeight = size *2;
        }
    }

    float Ratio(int _i)
    {
        return ((float)(_i+1) / (float)skillManager.SkillCount) * (2 * Mathf.PI);
    }
    void CircleDisplay(bool _active)
    {
        contain.gameObject.SetActive(_active);
    }

    void SelectButton (int _id)
    {
        if (_id == previousSelect) return;

        if (_id == -1 && previousSelect != -1) skillCircleList[previousSelect].GetComponent<Image>().color = Color.grey;
        
        if (previousSelect != -1) skillCircleList[previousSelect].GetComponent<Image>().color = Color.grey;
        if (_id >= 0 && _id < skillManager.SkillCount)
        {
            skillCircleList[_id].GetComponent<Image>().color = Color.white;
            previousSelect = _id;
        }
    }

    /// <summary>
    /// Each sector spans 2π/n around one button. r.x is the angle from the right, in 0..π, and a
    /// non-positive r.y means the lower half, where the Abs expression equals 2π minus r.x. With 4
    /// skills, stick up gives (π/2 − π/4) / (π/2) = 0.5, so skill 0. Stick down gives (3π/2 − π/4)
    /// / (π/2) = 2.5, so skill 2.
    /// </summary>
    int SelectSkill ()
    {
        Vector2 r = JoyAxis;

        if (DeadZone()) return previousSelect;
        float parts = (2 * Mathf.PI) / skillManager.SkillCount;
        if(r.y > 0)
        {
            if (r.x <= parts/2)        return skillManager.SkillCount - 1;
            float angle = (r.x - parts/2);
            return (int)(angle / parts);
        }
        else
        {
            if (Mathf.Abs(r.x - Mathf.PI) + Mathf.PI >= (2 * Mathf.PI) - (parts / 2)) return skillManager.SkillCount - 1;
            float angle = (Mathf.Abs(r.x - Mathf.PI) + Mathf.PI - (parts / 2));
            return (int)(angle / parts);
        }
    }

    /// <summary>
    /// The window is centred on 1.6 and 0 with half-width deadSensibility. A zero direction
    /// normalizes to zero and yields about (1.571, 0), which falls inside once deadSensibility
    /// exceeds about 0.03, so the previous selection is kept.
    /// </summary>
    bool DeadZone()
    {
        Vector2 r = JoyAxis;
        if (r.x >= 1.6f - deadSensibility && r.x <= 1.6f + deadSensibility && r.y >= -deadSensibility && r.y <= deadSensibility) return true;

        return false;
    }
}
