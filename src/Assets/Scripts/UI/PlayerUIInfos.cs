/*
 * Mirrors the player's health, mana and gold into the HUD every frame, fetching the player's info
 * later if the player was not ready at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUIInfos : MonoBehaviour
{
    PlayerInfo playerInfo;
    public Sprite KeyImg { get { return keyImg; } }

    [SerializeField]
    private Sprite keyImg;
    [SerializeField]
    Image health;
    [SerializeField]
    Image mana;
    [SerializeField]
    Text golds;

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerManager.Instance != null)
        {
            playerInfo = PlayerManager.Instance.Info;
        }
    }

    void Update()
    {
        if(playerInfo != null)
        {
            // Fill is the ratio of current to maximum; for example, 30 of 120 health gives 0.25.
            health.fillAmount = (float)playerInfo.Health / (float)playerInfo.HealthMax;
            mana.fillAmount = (float)playerInfo.Mana / (float)playerInfo.ManaMax;
            golds.text = PlayerManager.Instance.GetComponent<Inventory>().Money + string.Empty;
        }
        else if(PlayerManager.Instance != null)
        {
            playerInfo = PlayerManager.Instance.Info;
        }

    }
}
