/*
 * Rotates the object about the chosen local axis by speed degrees on every LateUpdate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public enum AXE
    {
        X,
        Y,
        Z,
    }

    [SerializeField]
    private AXE axe;

    [SerializeField]
    private float speed;

    private void LateUpdate()
    {
        switch (axe)
        {
            case AXE.X:
                transform.Rotate(Vector3.right * speed);
                break;
            case AXE.Y:
                transform.Rotate(Vector3.up * speed);
                break;
            case AXE.Z:
                transform.Rotate(Vector3.forward * speed);
                break;
            default:
                break;
        }
    }
}
