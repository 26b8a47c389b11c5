/*
 * A breakable rock that reacts only to SPECIAL attacks. It turns off its own collider and releases
 * every child Rigidbody, blasting the pieces away from the attacker's position. It reports zero
 * for both health values.
 */
using UnityEngine;
using FightFeedBack;

[RequireComponent(typeof(Collider))]
public class DestroyablePhysicRock : MonoBehaviour, IDamageable
{
    [SerializeField]
    private float explosionForce;

    [SerializeField]
    private float explosionRadius;

    private Collider trigger;
    private Rigidbody[] rigidBodies;

    private void Awake()
    {
        trigger = GetComponent<Collider>();
        rigidBodies = GetComponentsInChildren<Rigidbody>();
    }

    void IDamageable.TakeDammage(DamageFeedBack _damageFeedBack)
    {
        if (_damageFeedBack.attacker.damageType == AttackerControler.DAMAGE_TYPE.SPECIAL)
        {
            Vector3 explosionPos = _damageFeedBack.attacker.transform.position;
            // Disabling the collider stops further hits from reaching this component once the rock
            // has broken.
            trigger.enabled = false;
            foreach (var rigidBody in rigidBodies)
            {
                // Bodies must leave kinematic mode first, because forces do not move kinematic
                // Rigidbodies.
                rigidBody.isKinematic = false;
                rigidBody.AddExplosionForce(explosionForce, explosionPos, explosionRadius);
            }
        }
    }

    int IDamageable.HealthPoint
    {
        get
        {
            return 0;
        }
    }

    int IDamageable.HealthPointMax
    {
        get
        {
            return 0;
        }
    }
}
