/*
 * Shock wave hitbox: it destroys its parent after two seconds, deals 5 damage to any Player-tagged
 * collider it touches, and destroys the parent of any Fireball-tagged collider.
 */
using UnityEngine;

public class ShockWave : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Destroy(transform.parent.gameObject, 2f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            Debug.Log("5 Dammage here");
            PlayerManager.Instance.Info.TakeDamage(5);
        }

        if (other.transform.tag == "Fireball")
        {
            Destroy(other.transform.parent.gameObject);
        }
    }
}
