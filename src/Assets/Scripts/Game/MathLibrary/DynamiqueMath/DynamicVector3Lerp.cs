/************************************************************************
*************************************************************************
* DynamicLerp: Changing amount smoothing, based on code found here:
* http://answers.unity3d.com/questions/1005077/code-for-lerpsmoothing-that-changes-smoothing-amou.html
**************************************************************************
**************************************************************************/

using UnityEngine;

/// <summary>
/// Smooths a Vector3 by running one independent DynamicLerp per axis, all built with the same
/// settings.
/// </summary>
public class DynamicVector3Lerp
{
    private DynamicLerp x;
    private DynamicLerp y;
    private DynamicLerp z;

    Vector3 vectorValue = Vector3.zero;

    /// <param name="_durationScale">higher values are more fluid.</param>
    public DynamicVector3Lerp(float _durationScale = 1f, float _reactionMagnitude = 0.01f, bool _useConstantDuration = false)
    {
        x = new DynamicLerp(_durationScale, _reactionMagnitude, _useConstantDuration);
        y = new DynamicLerp(_durationScale, _reactionMagnitude, _useConstantDuration);
        z = new DynamicLerp(_durationScale, _reactionMagnitude, _useConstantDuration);
    }
    /// <summary>
    /// Each axis decides on its own when to start a new glide: with proportional duration and
    /// durationScale 1, a jump from (0,0,0) to (2,0.5,0) takes 2 s on x and 0.5 s on y, and z stays
    /// put because its change is below reactionMagnitude.
    /// </summary>
    public void Update(Vector3 _value)
    {
        x.Update(_value.x);
        y.Update(_value.y);
        z.Update(_value.z);
        vectorValue.x = x.Value;
        vectorValue.y = y.Value;
        vectorValue.z = z.Value;
    }

    /// <summary>
    /// Same as above, but with a caller-given time step instead of Time.deltaTime.
    /// </summary>
    public void Update(Vector3 _value, float _deltaTime)
    {
        x.Update(_value.x, _deltaTime);
        y.Update(_value.y, _deltaTime);
        z.Update(_value.z, _deltaTime);
        vectorValue.x = x.Value;
        vectorValue.y = y.Value;
        vectorValue.z = z.Value;
    }

    public Vector3 Value
    {
        get
        {
            return vectorValue;
        }

        // Snaps every axis to the new value and cancels any glide in progress.
        set
        {
            x.Value = value.x;
            y.Value = value.y;
            z.Value = value.z;
            vectorValue = value;
        }
    }

    public bool UseConstantDuration
    {
        get
        {
            // Reads true only when all three axes use constant duration; the setter keeps them in
            // step.
            return (x.useConstantDuration && y.useConstantDuration && z.useConstantDuration);
        }
        set
        {
            x.useConstantDuration = value;
            y.useConstantDuration = value;
            z.useConstantDuration = value;
        }
    }
}
