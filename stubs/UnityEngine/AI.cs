// Stand-in du moteur Unity (voir README.md) : la navigation. Un agent actif va tout droit vers sa destination.
using System.Linq;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Sans maillage de navigation, tout point est sur le sol navigable
        public static bool SamplePosition(Vector3 _source, out NavMeshHit _hit, float _maxDistance, int _areaMask)
        {
            _hit = new NavMeshHit { position = _source, distance = 0f, hit = true };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [System.NonSerialized] private Vector3 m_destination;
        [System.NonSerialized] private bool m_hasPath;
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float baseOffset;
        public bool isStopped;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public bool autoBraking = true;
        public Vector3 velocity;

        public Vector3 destination
        {
            get { return m_destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 _target)
        {
            m_destination = _target;
            m_hasPath = true;
            return true;
        }

        public bool hasPath { get { return m_hasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }
        public Vector3 steeringTarget { get { return m_hasPath ? m_destination : transform.position; } }
        public Vector3 nextPosition { get { return transform.position; } }
        public float remainingDistance { get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        public void ResetPath()
        {
            m_hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 _position)
        {
            transform.position = _position;
            m_destination = _position;
            return true;
        }

        public void Move(Vector3 _offset) { transform.position += _offset; }

        // Chaque frame : vers la destination, à sa vitesse, jusqu'à la distance d'arrêt
        internal void Move(float _dt)
        {
            velocity = Vector3.zero;
            if (!m_hasPath || isStopped || !updatePosition)
                return;
            Vector3 d = m_destination - transform.position;
            if (d.magnitude <= Mathf.Max(stoppingDistance, 1e-3f))
                return;
            Vector3 step = Vector3.ClampMagnitude(d, speed * _dt);
            velocity = step / Mathf.Max(_dt, 1e-6f);
            transform.position += step;
            Vector3 flat = new Vector3(d.x, 0f, d.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }
}
