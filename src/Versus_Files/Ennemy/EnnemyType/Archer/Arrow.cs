using UnityEngine;

/// <summary>
/// Flèche lancée par l'archer : garde sa pointe dans le sens de son vol,
/// disparait dès qu'elle touche quelque chose de solide, ou au bout de lifeTime secondes
/// </summary>
public class Arrow : MonoBehaviour
{
    private const float lifeTime = 5f;

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (rb != null && rb.velocity.sqrMagnitude > 0.01f)
        {
            transform.rotation = Quaternion.LookRotation(rb.velocity);
        }
    }

    private void OnCollisionEnter(Collision _collision)
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider _other)
    {
        if (!_other.isTrigger)
        {
            Destroy(gameObject);
        }
    }
}
