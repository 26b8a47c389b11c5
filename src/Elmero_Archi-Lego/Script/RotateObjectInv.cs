/*
 * Spins the object about its local Y axis at speed degrees per second, in the negative direction.
 */
using UnityEngine;

public class RotateObjectInv : MonoBehaviour
{
    public float speed;

    private void Update()
    {
        transform.Rotate(new Vector3(0, -speed * Time.deltaTime, 0));
    }
}
