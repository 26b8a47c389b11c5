/*
 * Switches the player between two GameObjects, a normal body and a ball. Every frame it copies the
 * ball-skill unlock into BallSkillControler.isEnabled. The BallSkill button turns off the current
 * body and turns on the other, copies position and velocity across, and points the CameraControler
 * on this object at the new body. The isInBallMode flag picks which way the swap goes. The unlock
 * only matters for entering ball mode, so leaving is always possible.
 */
using UnityEngine;

public class LastSkillManager : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerGo;
    [SerializeField]
    private GameObject BallSkillGo;
    [SerializeField]
    private Animator anim;

    private bool isExplosiveBreathEnabled;
    /// <summary>
    /// Write-only, so it is set from elsewhere and read only inside this class.
    /// </summary>
    public bool IsExplosiveBreathEnabled
    {
        set { isExplosiveBreathEnabled = value; }
    }

    private bool isBallSkillEnabled;
    public bool IsBallSkillEnabled
    {
        set { isBallSkillEnabled = value; }
    }

    private bool isMegaJumpEnabled;
    private bool isInBallMode;

    private bool isExplosiveBreathSelected;
    private bool isBallSkillSelected;

    private void Update()
    {
        if (isBallSkillEnabled)
        {
            BallSkillGo.GetComponent<BallSkillControler>().isEnabled = true;
        }
        else
        {
            BallSkillGo.GetComponent<BallSkillControler>().isEnabled = false;

        }
        if (Input.GetButtonDown("BallSkill") && isBallSkillEnabled && !isInBallMode)
        {
            isInBallMode = true;
            PlayerGo.SetActive(false);
            // The ball is turned on before its position and velocity are set, so it starts where
            // the player was and keeps the player's momentum.
            BallSkillGo.SetActive(true);
            BallSkillGo.transform.position = PlayerGo.transform.position;
            BallSkillGo.GetComponent<Rigidbody>().velocity = PlayerGo.GetComponent<Rigidbody>().velocity;
            GetComponent<CameraControler>().Target = BallSkillGo.transform;
        }
        else if (Input.GetButtonDown("BallSkill") && isInBallMode)
        {
            isInBallMode = false;
            PlayerGo.SetActive(true);
            BallSkillGo.SetActive(false);
            PlayerGo.transform.position = BallSkillGo.transform.position ;
            PlayerGo.GetComponent<Rigidbody>().velocity = BallSkillGo.GetComponent<Rigidbody>().velocity;
            GetComponent<CameraControler>().Target = PlayerGo.transform;
        }
    }

}
