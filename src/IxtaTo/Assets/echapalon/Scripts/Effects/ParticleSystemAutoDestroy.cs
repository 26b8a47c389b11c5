/*
 * Destroys its own GameObject once the ParticleSystem on it reports no live particles.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
    new ParticleSystem particleSystem;

    void Start()
    {
        particleSystem = this.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (particleSystem && !particleSystem.IsAlive())
            Destroy(this.gameObject);

    }
}
