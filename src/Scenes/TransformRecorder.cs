/*
 * Holds a clip, a time, a record flag and an infinite timer.
 */
using UnityEngine;

public class TransformRecorder : MonoBehaviour
{
    public AnimationClip clip;
    public float time;

    public bool record;

    float timer = Mathf.Infinity;
}
