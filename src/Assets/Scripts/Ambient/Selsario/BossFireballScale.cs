/*
 * Each frame copies the grandparent's scale, then widens it by one unit on X and Z.
 */
using UnityEngine;

public class BossFireballScale : MonoBehaviour
{
    void Update()
    {
        transform.localScale = transform.parent.parent.localScale;
        transform.localScale += Vector3.right + Vector3.forward;
    }
}
