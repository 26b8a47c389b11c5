using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class ennemySightOfView : MonoBehaviour
{
    #region SharedVar

    private SphereCollider col;
    public bool isPlayerInSight = false;
    public Transform Player;
    private EnemyData data;
    #endregion

    public float fieldOfViewAngle = 110f;           // Number of degrees, centred on forward, for the enemy see.
    
    void Awake()
    {
        col = GetComponent<SphereCollider>();
        data = GetComponentInParent<EnemyData>();
    }

    /// <summary>
    /// Runs every physics step while a collider is inside the sphere trigger, so the sphere's
    /// radius bounds how far the enemy can see.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Create a vector from the enemy to the player and store the angle between it and forward.
            Vector3 dirToTarget = other.gameObject.transform.position - transform.position;
            // Height is set aside so the view angle is measured on the horizontal plane only. With
            // fieldOfViewAngle 110, the cone reaches 55 degrees either side of forward.
            float PositionYVal = dirToTarget.y;
            dirToTarget.y = 0;
            float angle = Vector3.Angle(dirToTarget, transform.forward);

            // If the angle between forward and where the player is, is less than half the angle of view and the player is within trigger
            if (dirToTarget.magnitude < data.TriggeredDistance)
            {
                // Closer than TriggeredDistance on the flat, the player is spotted from any side,
                // with no cone or line-of-sight check.
                isPlayerInSight = true;
                Player = other.transform;
            }
            else if (angle < fieldOfViewAngle * 0.5f)
            {
                // Height goes back before the ray so it aims at the player's real position.
                dirToTarget.y = PositionYVal;
                RaycastHit hit;

                // ON FAIT UN RAYCAST POUR DETERMINER SI LA PLAYER EST TOUCHER
                if (Physics.Raycast(transform.position, dirToTarget.normalized, out hit, col.radius))
                {
                    // The ray stops at the first collider within col.radius; anything not on the
                    // Player layer in between hides the player.
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                    {
                        Debug.DrawLine(transform.position, other.transform.position);
                        isPlayerInSight = true;
                        Player = other.transform;
                    }
                    else
                    {
                        isPlayerInSight = false;
                    }
                }
                else
                {
                    isPlayerInSight = false;
                }
            }
            else
            {
                if (isPlayerInSight)
                    isPlayerInSight = false;
            }

        }
    }
    void OnTriggerExit(Collider other)
    {
        isPlayerInSight = false;
    }
}
