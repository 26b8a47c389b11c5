/*
 * Registers itself with CameraFocusPointManager while enabled so it can be picked as a camera
 * focus; maxRange and minRange bound where it qualifies, drawn as yellow and red spheres.
 */
using UnityEngine;

public class CameraFocusPoint : MonoBehaviour
{
    [SerializeField]
    public float maxRange;
    [SerializeField]
    public float minRange;
    [SerializeField]
    public float viewPortRange;

    [SerializeField]
    private string tag;

    private void OnEnable()
    {
        CameraFocusPointManager.Instance.AddPoint(this);
    }

    private void OnDisable()
    {
        CameraFocusPointManager.Instance.RemovePoint(this);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, maxRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, minRange);
    }
}
