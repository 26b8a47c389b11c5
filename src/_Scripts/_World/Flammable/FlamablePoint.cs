/*
 * One node of a fire-spread graph on an object, and a point burns at most once. Burn lights it,
 * Propagate lights its linked points that have not burned yet and returns the newly lit ones, and
 * Extinguish marks it burned for good. While burning it may hold a fire object from a Pool. Update
 * advances the timer and moves that fire object to the point's world position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlamablePoint
{
    #region VARIABLES
    private Vector3 localPosition = Vector3.zero;

    /// <summary>
    /// Links are one-way and kept without duplicates; a point must be linked from both sides for
    /// fire to spread both ways.
    /// </summary>
    private Stack<FlamablePoint> linkedPoints = new Stack<FlamablePoint>();

    private Pool firePool;
    private GameObject fire;
    private Transform transform;

    private float timer;

    private bool burning;
    private bool burned;
    private bool propagated;
    #endregion

    #region METHODES
    public FlamablePoint(Vector3 _localPosition, Transform _transform, Pool _firePool)
    {
        localPosition = _localPosition;
        transform = _transform;
        firePool = _firePool;
    }

    public void LinkToAnotherPoint(FlamablePoint _point)
    {
        if (!linkedPoints.Contains(_point))
        {
            linkedPoints.Push(_point);
        }
    }

    #region PUBLICS
    public void Update(float _deltaTime)
    {
        timer += _deltaTime;

        if (fire != null)
        {
            fire.transform.position = WorldPosition;
        }
    }

    /// <summary>
    /// Returns true only on the call that lights the point, so callers can tell a new ignition from
    /// a point already burning or burned; the timer restarts at 0.
    /// </summary>
    public bool Burn()
    {
        if (!burned && !burning)
        {
            if (firePool != null)
            {
                fire = firePool.Grab();
                fire.transform.position = WorldPosition;
            }
            burning = true;
            propagated = false;
            timer = 0;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null unless this point is burning. Each linked point is lit through Burn, so points
    /// already burning or burned are left out of the result.
    /// </summary>
    public Stack<FlamablePoint> Propagate()
    {
        if (!burned && burning && linkedPoints != null)
        {
            Stack<FlamablePoint> _burnedLinkedFlamablePoints = new Stack<FlamablePoint>();

            foreach (FlamablePoint _linkedPoint in linkedPoints)
            {
                if (_linkedPoint.Burn())
                {
                    _burnedLinkedFlamablePoints.Push(_linkedPoint);
                }
            }

            propagated = true;
            return _burnedLinkedFlamablePoints;
        }

        return null;
    }

    public void Extinguish()
    {
        if (burning)
        {
            if (firePool != null && fire != null)
            {
                firePool.Drop(fire);
            }

            burning = false;
            burned = true;
        }
    }
    #endregion
    #endregion

    #region PROPERTIES
    public Vector3 LocalPosition { get { return localPosition; } }

    /// <summary>
    /// Local position mapped through the owner transform, or returned unchanged when there is no
    /// transform.
    /// </summary>
    public Vector3 WorldPosition
    {
        get
        {
            if (transform != null)
            {
                return transform.TransformPoint(localPosition);
            }
            else
            {
                return localPosition;
            }
        }
    }

    public float Timer { get { return timer; } }

    public bool Burning { get { return burning; } }
    public bool Burned { get { return burned; } }
    public bool Propagated { get { return propagated; } }
    #endregion
}
