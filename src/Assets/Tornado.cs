using UnityEngine;

/// <summary>
/// Moves the parent rigidbody along a wandering heading on the x/z plane. It pulls nearby
/// rigidbodies inward with a swirl.
/// </summary>
public class Tornado : MonoBehaviour
{
    public Vector3 fwd;

    [SerializeField]
    AnimationCurve SpeedByDistance;

    [SerializeField]
    float tornadeSpeed = 10f;
    [SerializeField]
    float tornadeRotationSpeed = 100f;

    void Start()
    {
        // Calcul d'une direction aléatoire sur le plan x,z
        // Projection d'un vector aléatoire sur le plan x,z
        fwd = Vector3.ProjectOnPlane(Random.insideUnitSphere, Vector3.up).normalized;
    }

    private void FixedUpdate()
    {
        // Modification aléatoire de la direction du tornade
        fwd += Random.Range(-0.1f, 0.1f) * Vector3.Cross(fwd, Vector3.up);
        // Renormalising keeps the heading unit length, so each step only turns it by a sideways
        // nudge of at most 0.1.
        fwd.Normalize();

        // Rotation autout de l'axe z que représente le tornade
        transform.parent.Rotate(Vector3.forward, tornadeRotationSpeed * Time.fixedDeltaTime, Space.Self);

        // Calcul de la nouvelle vélocité maximum
        Vector3 newVelocity = transform.parent.GetComponent<Rigidbody>().velocity + fwd;
        // The heading is added as a push every physics step, with the total speed capped at
        // tornadeSpeed.
        transform.parent.GetComponent<Rigidbody>().velocity = Vector3.ClampMagnitude(newVelocity, tornadeSpeed);

    }

    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Rigidbody>() != null)
        {
            Vector3 dir = (transform.position - other.transform.position).normalized;

            // Aspiration du joueur par le tornade
            dir = Vector3.ProjectOnPlane(dir, Vector3.up).normalized;

            // Rotation autour de l'axe du tornade
            dir += 0.2f * Vector3.Cross(dir, Vector3.up).normalized;
            // Adding 0.2 of the tangent turns the pull about 11 degrees off the centre line, since
            // atan(0.2) is about 11.3 degrees.
            dir.Normalize();

            // Distance entre le joueur et le tornade
            float distance = (transform.position - other.transform.position).magnitude;

            // Vitesse d'aspiration du tornade
            other.GetComponent<Rigidbody>().velocity += dir * SpeedByDistance.Evaluate(distance);
        }
    }
    /// <summary>
    /// Sizes the trigger to the last key time of the curve, so it reaches exactly as far as the
    /// curve is defined.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // -1 pour prendre en compte le premier keyprice qui se trouve a la position t = 0;
        GetComponent<CapsuleCollider>().radius = SpeedByDistance.keys[SpeedByDistance.keys.Length - 1].time;
    }
}
