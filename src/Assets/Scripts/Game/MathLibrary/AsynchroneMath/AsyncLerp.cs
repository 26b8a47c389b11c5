/*
 * Runs a float interpolation as a coroutine on a caller-supplied MonoBehaviour, so callers poll
 * Value and Running each frame instead of waiting. StartLerp stops any previous run before
 * starting, so each instance drives at most one interpolation at a time.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// From http://answers.unity3d.com/questions/1379789/simple-asynchronous-non-theaded-lerp.html
/// </summary>
public class AsyncLerp
{
    bool running = false;
    float value = 0;
    Coroutine coroutine;

    public bool Running
    {
        get
        {
            return running;
        }
    }

    public float Value
    {
        get
        {
            return value;
        }
    }

    public void StartLerp(MonoBehaviour _m, float _from, float _to, float _duration)
    {
        StopLerp(_m);
        running = true;
        coroutine = _m.StartCoroutine(LerpCoroutine(_from, _to, _duration));
    }

    public void StopLerp(MonoBehaviour _m)
    {
        if (coroutine != null)
            _m.StopCoroutine(coroutine);
        running = false;
    }

    IEnumerator LerpCoroutine(float _from, float _to, float _duration)
    {
        float timer = 0;
        // Example: duration 1 with 0.25 s frames gives t = 0, .25, .5, .75 and 1, then Value snaps
        // to _to.
        while (timer <= _duration)
        {
            value = Mathf.Lerp(_from, _to, timer / _duration);
            timer += Time.deltaTime;
            yield return 0;
        }
        value = _to;
        running = false;
    }

}
