using UnityEngine;

public class Miniboss : MonoBehaviour
{
	[SerializeField]
	private GameObject Key3;


    private void OnDisable()
    {
        if (!GetComponent<Enemy>().isDead)
        {
            return;
        }
        GameObject a = Instantiate(Key3, new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z), Quaternion.identity);
        a.name = "KeyBoss_Head";
    }
}
