// Stand-in de Cinemachine (voir README.md) : les caméras virtuelles gardent leurs cibles, axes et orbites ;
// aucun rendu ni mélange réel des caméras.
using System;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct AxisState
    {
        public float Value;
        public float m_MaxSpeed;
        public float m_MinValue;
        public float m_MaxValue;
        public bool m_Wrap;
        public float m_InputAxisValue;

        // Ramène la valeur dans ses bornes
        public void Validate()
        {
            if (m_MaxValue > m_MinValue)
            {
                float range = m_MaxValue - m_MinValue;
                Value = m_Wrap ? m_MinValue + Mathf.Repeat(Value - m_MinValue, range) : Mathf.Clamp(Value, m_MinValue, m_MaxValue);
            }
            m_MaxSpeed = Mathf.Max(0f, m_MaxSpeed);
        }
    }

    public class CinemachinePOV : MonoBehaviour
    {
        public AxisState m_VerticalAxis = new AxisState { m_MinValue = -70f, m_MaxValue = 70f, m_MaxSpeed = 300f };
        public AxisState m_HorizontalAxis = new AxisState { m_MinValue = -180f, m_MaxValue = 180f, m_MaxSpeed = 300f, m_Wrap = true };
    }

    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
    }

    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 40f };
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        [Serializable]
        public struct Orbit
        {
            public float m_Height;
            public float m_Radius;

            public Orbit(float _height, float _radius)
            {
                m_Height = _height;
                m_Radius = _radius;
            }
        }

        public AxisState m_XAxis = new AxisState { m_MinValue = -180f, m_MaxValue = 180f, m_MaxSpeed = 300f, m_Wrap = true };
        public AxisState m_YAxis = new AxisState { m_MinValue = 0f, m_MaxValue = 1f, m_MaxSpeed = 2f, Value = 0.5f };
        public Orbit[] m_Orbits = new Orbit[] { new Orbit(4.5f, 1.75f), new Orbit(2.5f, 3f), new Orbit(0.4f, 1.3f) };
    }

    /// <summary>
    /// The body is empty here, unlike Cinemachine, whose mixing camera has per-child weights that
    /// blend its child cameras.
    /// </summary>
    public class CinemachineMixingCamera : CinemachineVirtualCameraBase { }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
        }

        public Target[] m_Targets = new Target[0];
    }

    public class CinemachineCollider : MonoBehaviour
    {
        public Transform m_OverridingLookAt;
    }
}
