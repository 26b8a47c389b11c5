/*
 * Moves a breath volume and pushes what it touches. Start throws the object's own Rigidbody
 * forward with an impulse and schedules its destruction after lifeDuration. On each trigger
 * overlap, scarecrows are ignored and enemies get the breath effect. Any other Rigidbody is pushed
 * directly away from this volume with an impulse equal to its current speed: at speed 8, for
 * example, the target gets an impulse of 8.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ExplosiveBreathTrigger : MonoBehaviour
{
    [SerializeField]
    private float force = 0f;
    [SerializeField]
    private float lifeDuration;

    private BoxCollider box;

    /// <summary>
    /// Fetched lazily, so that OnDrawGizmos works in the editor before Awake has run.
    /// </summary>
    public BoxCollider Box
    {
    get {
            if (box == null)
            {
                box = GetComponent<BoxCollider>();
            }
            return box;
        }

    }

    private void Awake()
    {
        box = GetComponent<BoxCollider>();        
    }
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().AddForce(transform.forward * force, ForceMode.Impulse);

        Destroy(this.gameObject, lifeDuration);

    }

    private void OnTriggerEnter(Collider other)
    {
        Enemy enemy = other.GetComponent<Enemy>();
        
        if(other.GetComponent<ScareCrow>() != null)
        {
            return;
        }

        if (enemy != null) 
        {
            // The push direction comes from the player's facing, not from where this volume is.
            enemy.ExplosivBreath(PlayerManager.Instance.transform.forward, 100.0f);
        }
        else if(other.GetComponent<Rigidbody>() != null)
        {
            var rb = other.transform.GetComponent<Rigidbody>();
            rb.AddForce((other.transform.position - this.transform.position).normalized  * Vector3.Magnitude(this.GetComponent<Rigidbody>().velocity), ForceMode.Impulse);
        }
    }

    private void OnDrawGizmos()
    {

        Gizmos.color = Color.red;

        // Matrix
        Gizmos.matrix = transform.localToWorldMatrix;

        // Uses the object's matrix, so the box is drawn with its local centre, size and rotation.
        Gizmos.DrawCube(this.Box.center, this.Box.size);
    }
}
