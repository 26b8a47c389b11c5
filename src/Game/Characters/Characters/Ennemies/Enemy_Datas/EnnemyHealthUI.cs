/*
 * Floating health bar for an enemy. It reads maximum health from the parent's EnemyData and keeps
 * its canvas facing the camera above the mesh. It shows a lock marker when the player's locked
 * target is this enemy, and it fills the bar from the health value passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnnemyHealthUI : MonoBehaviour
{
    private Canvas canvas;
    [SerializeField]
    private GameObject mesh;

    private Image healthBar;
    private Image lockFeedback;

    [SerializeField]
    private float UpFollowDist;
    private int MaxHp;

    // Start is called before the first frame update
    void Start()
    {
        MaxHp = transform.parent.GetComponent<EnemyData>().maxHealthPoint;
        canvas= GetComponentInChildren<Canvas>();
        // Expects the bar image under the canvas's first child and the lock marker at the canvas's
        // second child.
        healthBar = canvas.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        healthBar.fillAmount = 1f;
        lockFeedback = canvas.transform.GetChild(1).GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        lockFeedback.gameObject.SetActive(PlayerManager.Instance.EnemyLocker.LockedEnemy == GetComponentInParent<Enemy>());
        canvas.transform.forward = -Camera.main.transform.forward;
        canvas.transform.position = mesh.transform.position + Vector3.up * UpFollowDist;
    }

    public void SetHealthPointUI(int _Hp)
    {
          // Casting both values to float avoids integer division: 30 of 120 gives 0.25 instead of
          // 0.
          healthBar.fillAmount = (float)_Hp / (float)MaxHp;
    }
}
