/*
 * Smooths a float toward a moving target: each Update may first start a new glide from the current
 * value to the given one, then advances the glide by the time step. A glide starts only when none
 * is running and the target differs by more than reactionMagnitude, so target changes during a
 * glide are ignored until it ends. Value can be read at any time, or set to jump instantly.
 */
using UnityEngine;

/// <summary>
/// DynamicLerp: Changing amount smoothing, based on code found here:
/// http://answers.unity3d.com/questions/1005077/code-for-lerpsmoothing-that-changes-smoothing-amou.html
/// </summary>
public class DynamicLerp
{
    public bool useConstantDuration = false;
    private float constantDuration;
    private float durationScale;
    private float reactionMagnitude;

    private float duration;
    private float timer;
    private float normalizedTimer;
    private float current;
    private float from;
    private float to;

    /// <param name="_durationScale">higher values are more fluid.</param>
    public DynamicLerp(float _durationScale = 1f, float _reactionMagnitude = 0.01f, bool _useConstantDuration = false)
    {
        this.durationScale = _durationScale;
        this.reactionMagnitude = _reactionMagnitude;
        this.useConstantDuration = _useConstantDuration;
    }

    public void Update(float _value)
    {
        UpdateValue(_value);
        UpdateLerp(Time.deltaTime);
    }

    public void Update(float _value, float _deltaTime)
    {
        UpdateValue(_value);
        UpdateLerp(_deltaTime);
    }

    private void UpdateValue(float _value)
    {
        if (timer <= 0f && Mathf.Abs(_value - current) > reactionMagnitude)
        {
            // Proportional mode: a change of 4 with durationScale 0.5 glides for 2 s; constant
            // mode always glides for durationScale seconds.
            if (!useConstantDuration)
            {
                //duration is proportional to the magnitude of the change
                duration = Mathf.Abs(_value - current) * durationScale;
            }
            else
            {
                //use the provided duration
                duration = durationScale;
            }
            timer = duration;
            from = current;
            to = _value;
        }
    }

    private void UpdateLerp(float _deltaTime)
    {
        if (timer > 0)
        {
            //range of duration both current duration types: (0 - duration]
            timer -= _deltaTime;
            // Clamping at 0 makes the last step reach a normalized time of exactly 1, so current
            // lands on to and the next Update can start a new glide.
            timer = Mathf.Max(0, timer);
            //normalized: [0 - 1)
            normalizedTimer = 1f - (timer / duration);
            //final result
            current = Mathf.Lerp(from, to, normalizedTimer);
        }
    }

    public float Value
    {
        get
        {
            return current;
        }

        set
        {
            // Clearing the timer ends any glide, so the next Update compares targets against the
            // new value.
            timer = 0;
            normalizedTimer = 0;
            duration = 0;
            current = value;
            from = value;
            to = value;
        }
    }
}
