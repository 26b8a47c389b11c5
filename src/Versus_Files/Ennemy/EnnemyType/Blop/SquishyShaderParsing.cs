using System.Collections;
using UnityEngine;

/// <summary>
/// Pilote le shader du blop posé sur son renderer :
///     (-) affiche ou non l'écrasement (squish) du blop
///     (-) fait clignoter le blop quand il est touché
///     (-) fait disparaitre le blop en fondu à sa mort
/// </summary>
public class SquishyShaderParsing : MonoBehaviour
{
    [SerializeField]
    private float hitDuration = 0.2f;

    private Material mat;
    private float hitTimer;

    private void Awake()
    {
        // Renderer.material gives a copy for this blop, so changing its flags does not affect
        // other blops.
        mat = GetComponent<Renderer>().material;
    }

    private void OnDestroy()
    {
        // The copied material is not freed with the object, so it is destroyed here.
        Destroy(mat);
    }

    private void Update()
    {
        if (hitTimer > 0f)
        {
            // A new hit restarts the full duration, and _Hit is cleared once, on the frame the
            // timer crosses zero.
            hitTimer -= Time.deltaTime;
            if (hitTimer <= 0f)
            {
                mat.SetFloat("_Hit", 0f);
            }
        }
    }

    public void ShouldDisp(bool _display)
    {
        mat.SetFloat("_Squish", _display ? 1f : 0f);
    }

    public void UnderAttack()
    {
        hitTimer = hitDuration;
        mat.SetFloat("_Hit", 1f);
    }

    public IEnumerator Dying(float _seconds)
    {
        float timer = 0f;
        // With _seconds at 0 or below the loop never runs, so _Fade is never set. The coroutine
        // only fades; it leaves the object active.
        while (timer < _seconds)
        {
            timer += Time.deltaTime;
            // Clamp01 keeps _Fade at 1 on the last frame even when timer goes past _seconds.
            mat.SetFloat("_Fade", Mathf.Clamp01(timer / _seconds));
            yield return null;
        }
    }
}
