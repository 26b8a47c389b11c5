/*
 * When the enemy is disabled after dying, spawns the Key3 prefab one unit above it and names it
 * "KeyBoss_Head"; disabling a live enemy spawns nothing.
 */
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
        GameObject key = Instantiate(Key3, new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z), Quaternion.identity);
        key.name = "KeyBoss_Head";
    }
}
