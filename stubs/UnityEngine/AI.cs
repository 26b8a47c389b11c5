// Stand-in du moteur Unity (voir README.md) : la navigation. Un agent actif va tout droit vers sa destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Sans maillage de navigation, tout point est sur le sol navigable
        public static bool SamplePosition(Vector3 _source, out NavMeshHit _hit, float _maxDistance, int _areaMask)
        {
            // Always true with the source point unchanged, unlike Unity, which gives the nearest
            // NavMesh point within _maxDistance or false.
            _hit = new NavMeshHit { position = _source };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [System.NonSerialized] private Vector3 m_destination;
        [System.NonSerialized] private bool m_hasPath;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        [System.NonSerialized] public Vector3 velocity;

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

        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }
        public Vector3 steeringTarget { get { return m_hasPath ? m_destination : transform.position; } }
        public float remainingDistance { get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        // Chaque frame : vers la destination, à sa vitesse, jusqu'à la distance d'arrêt, tourné dans le sens de la marche
        internal void Move(float _dt)
        {
            velocity = Vector3.zero;
            if (!m_hasPath || isStopped)
                return;
            Vector3 d = m_destination - transform.position;
            if (d.magnitude <= stoppingDistance)
                return;
            // Le dernier pas s'arrête sur la destination : la distance restante tombe à zéro
            Vector3 from = transform.position;
            transform.position = d.magnitude <= speed * _dt ? m_destination : transform.position + d.normalized * speed * _dt;
            velocity = (transform.position - from) / _dt;
            Vector3 flat = new Vector3(d.x, 0f, d.z);
            if (flat.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
