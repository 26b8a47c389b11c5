/*
 * Drops the object 20 units straight down from where it starts, and damages the player on trigger
 * contact. After a 0.5 second wait it falls at 10 units per second. Once it reaches arrivee.y it
 * snaps to that height, sets step1, and from then on asks for its parent to be destroyed two
 * seconds later.
 */
using UnityEngine;

public class bossFireball : MonoBehaviour
{
    private float timer;
    private bool step1;
    private Vector3 origin, arrivee;

    private void Start()
    {
        origin = transform.position;
        arrivee = transform.position + Vector3.down * 20;
    }
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= 0.5f)
        {
            if (transform.position.y > arrivee.y && !step1)
            {
                transform.position += Vector3.down * Time.deltaTime * 10;
            }
        }

        // The last falling step can overshoot, so the position is clamped back to exactly
        // arrivee.y.
        if (transform.position.y <= arrivee.y)
        {
            transform.position = new Vector3(transform.position.x,arrivee.y,transform.position.z);
            step1 = true;
        }

        if (step1)
        {
            // Destroying the parent also removes this object, because it is one of the parent's
            // children.
            Destroy(gameObject.transform.parent.gameObject, 2f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            PlayerManager.Instance.Info.TakeDamage(10);
        }
    }
}
