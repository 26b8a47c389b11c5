// Stand-in du moteur Unity (voir README.md) : une physique sans dynamique. Les colliders ont un volume,
// les requêtes y répondent, chaque pas fixe envoie les messages de trigger et de collision ; rien ne bouge seul.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14
    }

    [Serializable]
    public struct LayerMask
    {
        private static Dictionary<string, int> s_layers;
        public int value;

        public static implicit operator int(LayerMask _mask) { return _mask.value; }
        public static implicit operator LayerMask(int _value) { return new LayerMask { value = _value }; }

        // Les calques du moteur, puis ceux du jeu (ProjectSettings/Layers.txt : "numéro nom" par ligne)
        private static Dictionary<string, int> Layers
        {
            get
            {
                if (s_layers == null)
                {
                    s_layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
                    string file = Path.Combine(Application.dataPath, "ProjectSettings", "Layers.txt");
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
                        {
                            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                            s_layers[parts[1].Trim()] = int.Parse(parts[0]);
                        }
                    }
                }
                return s_layers;
            }
        }

        public static int NameToLayer(string _name) { return Layers.TryGetValue(_name, out int layer) ? layer : -1; }

        public static int GetMask(params string[] _names)
        {
            int mask = 0;
            foreach (string n in _names)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;

        public void AddForce(Vector3 _force) { AddForce(_force, ForceMode.Force); }

        /// <summary>
        /// Velocity changes at once, inside this call, while Unity applies added forces during the
        /// next physics step. The constraints are not consulted here.
        /// </summary>
        public void AddForce(Vector3 _force, ForceMode _mode)
        {
            if (isKinematic)
                return;
            switch (_mode)
            {
                case ForceMode.Force: velocity += _force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += _force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += _force / mass; break;
                default: velocity += _force; break;
            }
        }

        public void AddRelativeForce(Vector3 _force, ForceMode _mode = ForceMode.Force) { AddForce(transform.TransformDirection(_force), _mode); }

        public void AddExplosionForce(float _force, Vector3 _position, float _radius, float _upwards = 0f, ForceMode _mode = ForceMode.Force)
        {
            Vector3 dir = transform.position - _position;
            float falloff = _radius > 0f ? Mathf.Clamp01(1f - dir.magnitude / _radius) : 1f;
            // The upward term is added to the unit direction. Unity instead lowers the apparent
            // explosion centre by that amount.
            AddForce((dir.normalized + Vector3.up * _upwards).normalized * _force * falloff, _mode);
        }
    }

    /// <summary>
    /// This joint is empty and joins nothing. Unity's ConfigurableJoint carries joint settings and
    /// constrains the bodies it links.
    /// </summary>
    public class ConfigurableJoint : Component { }

    public abstract class Collider : Component
    {
        private bool m_enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // Le point du volume le plus proche de _point (le point lui-même s'il est dedans), dans le monde
        public abstract Vector3 ClosestPoint(Vector3 _point);

        internal abstract Vector3 WorldCenter { get; }
        internal abstract float BoundingRadius { get; }

        // La normale de la surface du volume tournée vers _point
        internal virtual Vector3 Normal(Vector3 _point)
        {
            Vector3 outside = _point - ClosestPoint(_point);
            return (outside.sqrMagnitude > 1e-8f ? outside : _point - WorldCenter).normalized;
        }

        internal bool Live
        {
            get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy && !transform.root.gameObject.m_isPrefab; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal virtual Vector3 LocalCenter { get { return center; } }
        internal virtual Vector3 LocalSize { get { return size; } }
        internal override Vector3 WorldCenter { get { return transform.TransformPoint(LocalCenter); } }
        internal override float BoundingRadius { get { return Vector3.Scale(LocalSize, transform.lossyScale).magnitude * 0.5f; } }

        public override Vector3 ClosestPoint(Vector3 _point)
        {
            Vector3 local = transform.InverseTransformPoint(_point) - LocalCenter;
            Vector3 half = LocalSize * 0.5f;
            Vector3 clamped = new Vector3(Mathf.Clamp(local.x, -Mathf.Abs(half.x), Mathf.Abs(half.x)),
                Mathf.Clamp(local.y, -Mathf.Abs(half.y), Mathf.Abs(half.y)), Mathf.Clamp(local.z, -Mathf.Abs(half.z), Mathf.Abs(half.z)));
            return clamped == local ? _point : transform.TransformPoint(LocalCenter + clamped);
        }

        // La face de la boîte du côté de _point
        internal override Vector3 Normal(Vector3 _point)
        {
            Vector3 local = transform.InverseTransformPoint(_point) - LocalCenter;
            Vector3 half = LocalSize * 0.5f;
            Vector3 r = new Vector3(Mathf.Abs(local.x / half.x), Mathf.Abs(local.y / half.y), Mathf.Abs(local.z / half.z));
            Vector3 axis = r.x >= r.y && r.x >= r.z ? new Vector3(Mathf.Sign(local.x), 0f, 0f)
                : (r.y >= r.z ? new Vector3(0f, Mathf.Sign(local.y), 0f) : new Vector3(0f, 0f, Mathf.Sign(local.z)));
            return transform.TransformDirection(axis).normalized;
        }
    }

    // Un maillage vu par sa boîte englobante
    public class MeshCollider : BoxCollider
    {
        public Mesh sharedMesh;

        internal override Vector3 LocalCenter { get { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; } }
        internal override Vector3 LocalSize { get { return sharedMesh != null ? sharedMesh.bounds.size : Vector3.one; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float BoundingRadius { get { return WorldRadius; } }

        public override Vector3 ClosestPoint(Vector3 _point)
        {
            Vector3 d = _point - WorldCenter;
            return d.magnitude <= WorldRadius ? _point : WorldCenter + d.normalized * WorldRadius;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal override float BoundingRadius { get { return Segment(out _, out _); } }

        // Le segment central ; retourne la demi-longueur plus le rayon, dans le monde
        private float Segment(out Vector3 _a, out Vector3 _b)
        {
            Vector3 axis = direction == 0 ? Vector3.right : (direction == 2 ? Vector3.forward : Vector3.up);
            float half = Mathf.Max(0f, height * 0.5f - radius);
            _a = transform.TransformPoint(center + axis * half);
            _b = transform.TransformPoint(center - axis * half);
            return (_a - _b).magnitude * 0.5f + WorldRadius;
        }

        private float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float[] others = direction == 0 ? new[] { s.y, s.z } : (direction == 2 ? new[] { s.x, s.y } : new[] { s.x, s.z });
                return radius * Mathf.Max(Mathf.Abs(others[0]), Mathf.Abs(others[1]));
            }
        }

        public override Vector3 ClosestPoint(Vector3 _point)
        {
            Segment(out Vector3 a, out Vector3 b);
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 1e-10f ? Mathf.Clamp01(Vector3.Dot(_point - a, ab) / ab.sqrMagnitude) : 0f;
            Vector3 core = a + ab * t;
            Vector3 d = _point - core;
            return d.magnitude <= WorldRadius ? _point : core + d.normalized * WorldRadius;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            s_contacts = new HashSet<(Collider, Collider)>();
        }

        private static IEnumerable<Collider> Colliders(int _mask, QueryTriggerInteraction _query)
        {
            bool triggers = _query != QueryTriggerInteraction.Ignore;
            foreach (GameObject go in Runtime.GameObjects.ToArray())
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & _mask) == 0)
                    continue;
                foreach (Collider c in go.m_components.OfType<Collider>())
                {
                    if (c.Live && (triggers || !c.isTrigger))
                        yield return c;
                }
            }
        }

        public static Collider[] OverlapSphere(Vector3 _position, float _radius, int _mask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal)
        {
            return Colliders(_mask, _query).Where(c => (c.ClosestPoint(_position) - _position).magnitude <= _radius).ToArray();
        }

        // Lancer d'une sphère de rayon _radius (0 pour un rayon) par pas successifs de la distance au volume
        private static bool Cast(Collider _c, Vector3 _origin, Vector3 _dir, float _radius, float _max, out RaycastHit _hit)
        {
            _hit = default(RaycastHit);
            _dir = _dir.normalized;
            if ((_c.WorldCenter - _origin).magnitude - _c.BoundingRadius - _radius > _max)
                return false;
            float t = 0f;
            // Each step advances by the distance to the volume, and the march stops after 200
            // steps. A ray that grazes a surface can therefore report no hit where Unity's exact
            // test would find one, and hit distances are only accurate to about 1e-4.
            for (int i = 0; i < 200 && t <= _max; i++)
            {
                Vector3 p = _origin + _dir * t;
                float dist = (_c.ClosestPoint(p) - p).magnitude - _radius;
                if (dist <= 1e-4f)
                {
                    if (t == 0f && _radius == 0f)
                        return false;
                    Vector3 outside = _origin + _dir * Mathf.Max(0f, t - 0.01f);
                    Vector3 surface = _c.ClosestPoint(outside);
                    Vector3 normal = (outside - surface).sqrMagnitude > 1e-12f ? (outside - surface).normalized : -_dir;
                    _hit = new RaycastHit { point = _radius > 0f ? surface : p, normal = normal, distance = t, collider = _c };
                    return true;
                }
                t += Mathf.Max(dist, 1e-4f);
            }
            return false;
        }

        private static RaycastHit[] CastAll(Vector3 _origin, Vector3 _dir, float _radius, float _max, int _mask, QueryTriggerInteraction _query)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(_mask, _query))
            {
                if (Cast(c, _origin, _dir, _radius, _max, out RaycastHit hit))
                    hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray _ray, float _max = Mathf.Infinity, int _mask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(_ray.origin, _ray.direction, 0f, _max, _mask, _query);
        }

        public static RaycastHit[] SphereCastAll(Ray _ray, float _radius, float _max = Mathf.Infinity, int _mask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(_ray.origin, _ray.direction, _radius, _max, _mask, _query);
        }

        public static bool Raycast(Vector3 _origin, Vector3 _dir, out RaycastHit _hit, float _max = Mathf.Infinity, int _mask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = CastAll(_origin, _dir, 0f, _max, _mask, _query);
            _hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _max = Mathf.Infinity, int _mask = DefaultRaycastLayers, QueryTriggerInteraction _query = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(_ray.origin, _ray.direction, out _hit, _max, _mask, _query);
        }

        public static bool Linecast(Vector3 _start, Vector3 _end)
        {
            return Raycast(_start, _end - _start, out _, (_end - _start).magnitude);
        }

        // Deux volumes convexes se touchent si les projections alternées de l'un sur l'autre se rejoignent
        internal static bool Overlap(Collider _a, Collider _b, out Vector3 _point)
        {
            _point = Vector3.zero;
            if ((_a.WorldCenter - _b.WorldCenter).magnitude > _a.BoundingRadius + _b.BoundingRadius + 1e-3f)
                return false;
            Vector3 p = _a.WorldCenter;
            for (int i = 0; i < 32; i++)
            {
                Vector3 q = _b.ClosestPoint(p);
                p = _a.ClosestPoint(q);
                if ((p - q).magnitude < 1e-3f)
                {
                    _point = q;
                    return true;
                }
            }
            return false;
        }

        // Messages OnTrigger / OnCollision Enter, Stay, Exit entre les colliders qui se touchent
        internal static void Step()
        {
            List<Collider> all = Colliders(AllLayers, QueryTriggerInteraction.Collide).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, Vector3, string)> messages = new List<(Collider, Collider, Vector3, string)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b, out Vector3 point))
                        continue;
                    // Comme dans le moteur : il faut un rigidbody dans la paire, et pas le même des deux côtés
                    if (a.attachedRigidbody == b.attachedRigidbody)
                        continue;
                    // isKinematic is never checked. Two kinematic bodies, or a kinematic body
                    // against a collider without a rigidbody, still exchange OnCollision messages
                    // here, which Unity does not send.
                    now.Add((a, b));
                    messages.Add((a, b, point, s_contacts.Contains((a, b)) ? "Stay" : "Enter"));
                }
            }
            foreach ((Collider a, Collider b) in s_contacts)
            {
                if (!now.Contains((a, b)) && a.Live && b.Live)
                    messages.Add((a, b, (a.WorldCenter + b.WorldCenter) * 0.5f, "Exit"));
            }
            s_contacts = now;
            foreach ((Collider a, Collider b, Vector3 point, string phase) in messages)
            {
                Send(a, b, point, phase);
                Send(b, a, point, phase);
            }
        }

        private static void Send(Collider _self, Collider _other, Vector3 _point, string _phase)
        {
            if (_self.m_destroyed || _other.m_destroyed)
                return;
            bool trigger = _self.isTrigger || _other.isTrigger;
            object arg = _other;
            if (!trigger)
            {
                Vector3 normal = _other.Normal(_self.WorldCenter);
                arg = new Collision
                {
                    collider = _other,
                    contacts = new[] { new ContactPoint { point = _point, normal = normal } }
                };
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + _phase;
            List<GameObject> targets = new List<GameObject> { _self.gameObject };
            Rigidbody body = _self.attachedRigidbody;
            if (body != null && body.gameObject != _self.gameObject)
                targets.Add(body.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.m_awoken && !mb.m_destroyed)
                        Runtime.Call(mb, message, arg);
                }
            }
        }
    }
}
