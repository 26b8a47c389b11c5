/*
 * Lazily created singleton, not a scene component, that keeps the focus points currently enabled
 * and picks the best one for a position.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFocusPointManager
{
    List<CameraFocusPoint> points;
    static CameraFocusPointManager instance = null;

    private CameraFocusPointManager()
    {
        points = new List<CameraFocusPoint>();
    }

    public static CameraFocusPointManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CameraFocusPointManager();
            }

            return instance;
        }
    }

    public void AddPoint(CameraFocusPoint _point)
    {
        if (_point != null)
        {
            points.Add(_point);
        }
    }

    public void RemovePoint(CameraFocusPoint _point)
    {
        if (_point != null)
        {
            points.Remove(_point);
        }
    }

    /// <summary>
    /// Returns the nearest point whose distance lies strictly between its minRange and maxRange and
    /// whose position is on Camera.main, or null if none qualifies; squares are compared to skip
    /// square roots. Example: at distance 5, a point with ranges 2 and 10 passes, since 4 &lt; 25
    /// &lt; 100.
    /// </summary>
    public CameraFocusPoint GetClosestPoint(Vector3 _position)
    {
        CameraFocusPoint closestPoint = null;
        float sqrDistanceToPoint;
        float closestSqrDistance = Mathf.Infinity;

        foreach (CameraFocusPoint point in points)
        {
            sqrDistanceToPoint = (_position - point.transform.position).sqrMagnitude;
            if (sqrDistanceToPoint < closestSqrDistance
                && sqrDistanceToPoint < point.maxRange * point.maxRange
                && sqrDistanceToPoint > point.minRange * point.minRange
                && MathLib.IsOnCamera(Camera.main, point.transform.position))
            {
                closestPoint = point;
                closestSqrDistance = sqrDistanceToPoint;
            }
        }

        return closestPoint;
    }
}
