/*
 * When a pillar piece starts, it gets a random impulse of up to Power. Its material's _MaskPower
 * then ramps from 0 to about 1 over _time seconds.
 */
using UnityEngine;
using System.Collections;

public class PilierDestruction : MonoBehaviour
{
    private Material mat;
    public float _time = 3f;
    [Tooltip("Power of the explosion :")]
    public float Power = 30f;

    // Use this for initialization
    void Start()
    {
        var rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            // insideUnitSphere returns a vector no longer than 1, so the impulse ranges from 0 to
            // Power.
            rb.AddForce(Random.insideUnitSphere * Power, ForceMode.Impulse);
        }
        // Renderer.material returns this renderer's own instance, so the ramp does not touch other
        // pillars.
        mat = GetComponent<MeshRenderer>().material;
        if (mat != null)
        {
            StartCoroutine(DestructionPilier());
        }
    }
    IEnumerator DestructionPilier()
    {
        var Timer = 0f;
        while (Timer < _time)
        {
            yield return new WaitForFixedUpdate();
            // The value advances once per physics step. With _time 3 and a 0.02 fixed step, the
            // ramp takes about 150 steps.
            Timer += Time.fixedDeltaTime;
            mat.SetFloat("_MaskPower", Timer / _time);
        }
        yield return 0;
    }
}
