/*
 * Turns the player into a ball for 2 mana. Activate spawns the ball prefab 2 units above the
 * player, turns off the normal player object, parents it under the ball, and points the camera at
 * the ball. Deactivate undoes this. It puts back the normal camera orbit radii, unparents and
 * turns on the player, places it at the ball with the camera's yaw, and destroys the ball.
 * Deactivate relies on Player having been set by an Activate that succeeded.
 */
using UnityEngine;

public class SkillBall : MonoBehaviour, ISkill
{
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    private GameObject BallPlayer;

    private bool isActive = false;

    private GameObject Player;
    

    private GameObject basicPlayer;

    private void Start()
    {
        // Cached once, because the normal player is later parented under the ball and turned off.
        basicPlayer = PlayerManager.Instance.gameObject;
    }

    bool ISkill.IsActive
    {
        get { return isActive; }
    }

    Sprite ISkill.Sprite
    {
        get { return sprite; }
    }

    void ISkill.Activate()
    {
        if(PlayerManager.Instance.GetComponent<PlayerInfo>().Mana >= 2)
        {
            PlayerManager.Instance.GetComponent<PlayerInfo>().Mana = PlayerManager.Instance.GetComponent<PlayerInfo>().Mana - 2;
            Vector3 pos = PlayerManager.Instance.transform.position + Vector3.up * 2f;
            Player = Instantiate(BallPlayer, pos, Quaternion.identity);
            // The player object is carried along as a child of the ball while it is off.
            basicPlayer.SetActive(false);
            basicPlayer.transform.parent = Player.transform;
            PlayerCameraControler.Instance.SetDefaultTarget(Player.transform);
            isActive = true;
        }
        else if(PlayerManager.Instance.GetComponent<PlayerInfo>().Mana < 2){
            // Without enough mana, nothing is spawned and only the manager's flag is cleared.
            SkillManager.Instance.isCircleTemporaryDiabled = false;
        }
       
    }

    void ISkill.Deactivate()
    {
        // Puts back the close orbit radii that BallSkillControler had widened.
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[0].m_Radius = 1f;
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[1].m_Radius = 4.2f;
        PlayerCameraControler.Instance.FreeLookCamera.m_Orbits[2].m_Radius = 2.32f;
        basicPlayer.SetActive(true);
        basicPlayer.transform.parent = null;
        // Called again after unparenting. A parented object is no longer a root object, and only
        // root objects are kept across scene loads.
        DontDestroyOnLoad(basicPlayer);
        SkillManager.Instance.isCircleTemporaryDiabled = false;         
        PlayerCameraControler.Instance.SetDefaultTarget(PlayerManager.Instance.FixedPoint);
        basicPlayer.transform.position = Player.transform.position;
        // Faces the restored player along the camera's yaw and not along the ball's spin.
        basicPlayer.transform.rotation = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up);
        Destroy(Player);
        isActive = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
