using UnityEngine;

/// <summary>
/// MathLib contient les fonctions statics :
///     (-) garde la valeur de l'angle entre un min et un max
///     (-) test si un point est sur la caméra
///     (-) return la taille à l'écran d'un point d'un espace en wordspace
///     (-) return la taille du plan proche de la caméra
///     (-) pour la trajectoire 
///     (-)la vitesse de l'arc pour la trajectoire 
///     (-) varie l'arc du cercle
/// </summary>
public static class MathLib
{
    public const float archeryArc = 30f;
    public const float minArc = 20f;
    public const float maxArc = 60f;

    public static float ClampAngle(float _angle, float _min, float _max)
    {
        // Removes whole turns until the angle is within [-360, 360], then clamps. For example, 725
        // becomes 5 and -400 becomes -40. In-range values are kept, so 350 is not turned into -10.
        while (_angle > 360 || _angle < -360)
        {
            if (_angle < -360)
                _angle += 360;
            else if (_angle > 360)
                _angle -= 360;
        }

        return (Mathf.Clamp(_angle, _min, _max));
    }

    public static bool IsOnCamera(Camera _camera, Vector3 _worldPoint)
    {
        Vector3 viewPos = _camera.WorldToScreenPoint(_worldPoint);
        // Works in pixel coordinates. z >= 0 rejects points behind the camera, whose x and y can
        // still fall inside the screen.
        return viewPos.x >= 0 && viewPos.x <= Screen.width && viewPos.y >= 0 && viewPos.y <= Screen.height && viewPos.z >= 0;
    }

    public static float GetScreenRadius(Camera _camera, Vector3 _worldPoint, float _worldRadius)
    {
        float distanceWorldPointFromCam = Vector3.Distance(_camera.transform.position, _worldPoint);//Distance entre le cam et le point
        // If the camera is closer than _worldRadius, the ratio exceeds 1 and Acos returns NaN.
        float angle = Mathf.Acos(_worldRadius / distanceWorldPointFromCam);

        // The offset lies in the world XY plane, independent of the camera's orientation.
        Vector3 vecFromCenter = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));

        Vector3 vecPos = _worldPoint + (vecFromCenter * _worldRadius);

        Vector2 viewportPosCenter = _camera.WorldToScreenPoint(_worldPoint);
        Vector2 viewPortPosAtRadius = _camera.WorldToScreenPoint(vecPos);

        float screenRadius = Vector2.Distance(viewportPosCenter, viewPortPosAtRadius);//Distance entre le centre du point et la position a radius
        return screenRadius;
    }

    public static Vector2 GetNearPlaneSize(Camera _camera)
    {
        Vector2 size = Vector2.zero;

        float cameraFov = (_camera.fieldOfView * 0.5f) * Mathf.Deg2Rad;//FOV en radian
        // Half extents of the near plane: height is tan(fov/2) * near, so fov 60 and near 0.3 give
        // about 0.173. Width uses the pixel aspect ratio.
        size.y = Mathf.Tan(cameraFov) * _camera.nearClipPlane;
        size.x = (size.y / _camera.pixelHeight) * _camera.pixelWidth;
        return size;
    }

    /// <summary>
    /// _t is meant to be in [0, 1]; values outside extrapolate past the end points. t = 0.5 gives
    /// the midpoint.
    /// </summary>
    public static Vector3 PosAtForLinearBezierCurve(Vector3 _p0, Vector3 _p1, float _t)
    {
        Vector3 result = (1 - _t) * _p0 + _t * _p1;
        return result;
    }
    /// <summary>
    /// At t = 0.5 the weights are 0.25, 0.5 and 0.25.
    /// </summary>
    public static Vector3 PosAtForQuadraticBezierCurve(Vector3 _p0, Vector3 _p1, Vector3 _p2, float _t)
    {
        Vector3 result = (Mathf.Pow((1f - _t), 2f) * _p0) + (2f * (1f - _t) * _t * _p1) + (_t * _t * _p2);
        return result;
    }
    /// <summary>
    /// At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    public static Vector3 PosAtForCubicBezierCurve(Vector3 _p0, Vector3 _p1, Vector3 _p2, Vector3 _p3, float _t)
    {
        Vector3 result = (Mathf.Pow(1f - _t, 3f) * _p0)
            + (3f * Mathf.Pow((1f - _t), 2f) * _t * _p1)
            + (3f * (1f - _t) * (_t * _t) * _p2)
            + (Mathf.Pow(_t, 3f) * _p3);
        return result;
    }
    /// <summary>
    /// _angle must lie strictly between 0 and 90 degrees, because tan and sin(2a) reach 0 at those
    /// ends. For a level target 10 units away at 45 degrees with gravity 9.81, the speed is
    /// sqrt(98.1), about 9.9.
    /// </summary>
    public static Vector3 VelocityForArrow(Vector3 _ArrowPos, Vector3 _TargetPos, float _angle)
    {
        Vector3 direction = _TargetPos - _ArrowPos;
        float height = direction.y;

        direction.y = 0f;
        float Distance = direction.magnitude;

        float radiansAngle = (_angle * Mathf.Deg2Rad);//Angle en radiant

        // Gives the horizontal direction the launch slope, so the normalized result points up at
        // _angle.
        direction.y = Distance * Mathf.Tan(radiansAngle);//On prend la vitesse de l'arc

        Distance += height / Mathf.Tan(radiansAngle);

        // If height / tan pulled Distance below zero, the square root returns NaN.
        float velocity = Mathf.Sqrt(Distance * Physics.gravity.magnitude / Mathf.Sin(2 * radiansAngle));

        return velocity * direction.normalized;
    }
}
