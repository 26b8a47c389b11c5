// Stand-in du moteur Unity (voir README.md) : la boucle des frames, le cycle de vie des composants,
// les coroutines, le temps, la destruction et la copie des objets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal class SceneData
    {
        public string name;
        public SceneManagement.Scene Handle { get { return new SceneManagement.Scene(this); } }
    }

    internal static class Runtime
    {
        public static List<GameObject> GameObjects = new List<GameObject>();
        public static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        public static List<Coroutine> Coroutines = new List<Coroutine>();
        public static List<(Object obj, float due)> Destroys = new List<(Object, float)>();
        public static List<MonoBehaviour> Deferred = new List<MonoBehaviour>();
        public static int DeferDepth;
        public static SceneData ActiveScene = new SceneData { name = "" };
        public static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
        public static bool InFixedStep;
        public static int Frame;
        private static float s_fixedAccumulator;
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.transform.parent == null)
                    DestroyNow(go);
            }
            GameObjects = new List<GameObject>();
            Behaviours = new List<MonoBehaviour>();
            Coroutines = new List<Coroutine>();
            Destroys = new List<(Object, float)>();
            Deferred = new List<MonoBehaviour>();
            DeferDepth = 0;
            ActiveScene = new SceneData { name = "" };
            s_fixedAccumulator = 0f;
            Frame = 0;
            Time.Reset();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            EventSystems.EventSystem.current = null;
            Camera.s_main = null;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Application.Reset();
        }

        // Méthode d'un script (privée ou publique), cherchée du type le plus dérivé vers la base
        public static MethodInfo Method(Type _type, string _name)
        {
            if (s_methods.TryGetValue((_type, _name), out MethodInfo found))
                return found;
            for (Type t = _type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == _name && m.GetParameters().Length <= 1);
                if (found != null)
                    break;
            }
            s_methods[(_type, _name)] = found;
            return found;
        }

        public static object Call(object _target, string _name, object _arg = null)
        {
            MethodInfo m = Method(_target.GetType(), _name);
            if (m == null)
                return null;
            try
            {
                object result = m.Invoke(_target, m.GetParameters().Length == 0 ? null : new[] { _arg });
                if (result is IEnumerator routine && _target is MonoBehaviour mb)
                    mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- Cycle de vie ----

        public static void ComponentAdded(Component _c)
        {
            if (_c is MonoBehaviour mb)
                WakeOrDefer(mb);
        }

        // Pendant une construction (EngineHost.Build, Instantiate), l'éveil attend la fin
        private static void WakeOrDefer(MonoBehaviour _mb)
        {
            if (DeferDepth > 0)
                Deferred.Add(_mb);
            else
                Wake(_mb);
        }

        public static void Wake(MonoBehaviour _mb)
        {
            if (_mb.m_destroyed || !_mb.gameObject.activeInHierarchy || _mb.transform.root.gameObject.m_isPrefab)
                return;
            if (!_mb.m_awoken)
            {
                _mb.m_awoken = true;
                Behaviours.Add(_mb);
                Call(_mb, "Awake");
            }
            if (_mb.enabled && !_mb.m_live && !_mb.m_destroyed && _mb.gameObject.activeInHierarchy)
            {
                _mb.m_live = true;
                Call(_mb, "OnEnable");
            }
        }

        public static void Sleep(MonoBehaviour _mb, bool _stopCoroutines)
        {
            if (_stopCoroutines)
                _mb.StopAllCoroutines();
            if (_mb.m_live)
            {
                _mb.m_live = false;
                Call(_mb, "OnDisable");
            }
        }

        public static void EnabledChanged(Behaviour _b)
        {
            if (_b is MonoBehaviour mb && mb.m_awoken)
            {
                if (mb.enabled)
                    Wake(mb);
                else
                    Sleep(mb, false);
            }
        }

        public static void HierarchyActivationChanged(GameObject _go, bool _nowActive)
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            Collect(_go, all);
            foreach (MonoBehaviour mb in all)
            {
                if (_nowActive)
                    WakeOrDefer(mb);
                else
                    Sleep(mb, true);
            }
        }

        private static void Collect(GameObject _go, List<MonoBehaviour> _list)
        {
            _list.AddRange(_go.m_components.OfType<MonoBehaviour>());
            foreach (Transform child in _go.transform.m_children.ToArray())
            {
                if (child.gameObject.activeSelf)
                    Collect(child.gameObject, _list);
            }
        }

        public static void EndDeferral()
        {
            if (--DeferDepth > 0)
                return;
            List<MonoBehaviour> list = Deferred;
            Deferred = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in list)
                Wake(mb);
        }

        // ---- Destruction ----

        public static void ScheduleDestroy(Object _o, float _delay)
        {
            Destroys.Add((_o, Time.time + _delay));
        }

        public static void DestroyNow(Object _o)
        {
            if (_o.m_destroyed)
                return;
            if (_o is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray())
                    Retire(c);
                go.transform.m_parent?.m_children.Remove(go.transform);
                go.OnDestroyed();
            }
            else if (_o is Component c)
            {
                // A Transform is skipped without a word; Unity also refuses to destroy a
                // Transform, but it logs an error saying so.
                if (c is Transform)
                    return;
                c.gameObject.m_components.Remove(c);
                Retire(c);
            }
            else
            {
                _o.OnDestroyed();
            }
        }

        private static void Retire(Component _c)
        {
            if (_c is MonoBehaviour mb && mb.m_awoken)
            {
                Sleep(mb, true);
                Call(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            _c.OnDestroyed();
        }

        // ---- Copie (Instantiate) ----

        public static Object Clone(Object _original, Transform _parent, Vector3? _pos, Quaternion? _rot)
        {
            if (_original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (_original is ScriptableObject so)
            {
                ScriptableObject copy = ScriptableObject.CreateInstance(so.GetType());
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            DeferDepth++;
            GameObject clone = CopyHierarchy(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            if (_parent != null)
                clone.transform.SetParent(_parent, false);
            if (_pos.HasValue)
            {
                clone.transform.position = _pos.Value;
                clone.transform.rotation = _rot.Value;
            }
            EndDeferral();
            return _original is GameObject ? clone : (Object)map[_original];
        }

        private static GameObject CopyHierarchy(GameObject _source, Dictionary<object, object> _map)
        {
            GameObject copy = new GameObject(_source.name);
            copy.tag = _source.tag;
            copy.layer = _source.layer;
            if (_source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            _map[_source] = copy;
            _map[_source.transform] = copy.transform;
            copy.transform.CopyValues(_source.transform);
            foreach (Component c in _source.m_components)
            {
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_gameObject = copy;
                    copy.m_components.Add(cc);
                    _map[c] = cc;
                    if (cc is Behaviour b)
                        b.SetEnabledSilently(((Behaviour)c).enabled);
                }
            }
            foreach (Transform child in _source.transform.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, _map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            copy.SetActive(_source.activeSelf);
            foreach (Component c in copy.m_components)
                ComponentAdded(c);
            return copy;
        }

        // Les champs sérialisés d'un script (publics ou [SerializeField]) ; tous ceux d'un composant du moteur
        private static void CopyFields(object _source, object _dest, Dictionary<object, object> _map)
        {
            for (Type t = _source.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    f.SetValue(_dest, CopyValue(f.GetValue(_source), _map));
                }
            }
        }

        private static object CopyValue(object _value, Dictionary<object, object> _map)
        {
            // A null field stays null here even when its type is a plain serializable class, while
            // Unity's serializer fills such a field with a new instance in the copy.
            if (_value == null)
                return null;
            Type type = _value.GetType();
            if (_value is Object)
                return _map.TryGetValue(_value, out object mapped) ? mapped : _value;
            if (type.IsPrimitive || type.IsEnum || _value is string)
                return _value;
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), _map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)_value)
                    copy.Add(CopyValue(item, _map));
                return copy;
            }
            // Dictionaries are copied entry by entry here, but Unity's serializer does not save
            // Dictionary fields at all, so in Unity a clone would not carry their contents over.
            if (_value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                    copy[entry.Key] = CopyValue(entry.Value, _map);
                return copy;
            }
            if (type.IsSerializable && !(_value is Delegate))
            {
                // Ce qui n'est pas sérialisé (les écouteurs ajoutés en jeu d'un UnityEvent) repart de son état initial
                object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                // Every field not marked NonSerialized is copied, private ones included, whereas
                // Unity serializes only public or [SerializeField] fields inside a nested
                // serializable class as well.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsNotSerialized)
                        f.SetValue(copy, CopyValue(f.GetValue(_value), _map));
                }
                return copy;
            }
            return _value;
        }

        // ---- La frame ----

        public static void Step(float _dt)
        {
            Frame++;
            Time.Advance(_dt);
            RunStarts();
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                InFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step();
                RunCoroutines(Coroutine.Wait.FixedUpdate);
                InFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>().Where(a => a.enabled))
                agent.Move(Time.deltaTime);
            RunCoroutines(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            // La scène chargée s'active avant les destructions : ce qu'un Awake détruit part avant la frame suivante
            SceneManagement.SceneManager.EndOfFrame();
            foreach ((Object obj, float due) in Destroys.ToArray())
            {
                if (due <= Time.time + 1e-5f)
                {
                    Destroys.Remove((obj, due));
                    DestroyNow(obj);
                }
            }
            Input.EndOfFrame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (!mb.m_started && mb.m_live)
                {
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            }
        }

        private static void Broadcast(string _message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_live && mb.m_started && Method(mb.GetType(), _message) != null)
                    Call(mb, _message);
            }
        }

        private static void RunCoroutines(Coroutine.Wait _phase)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (!co.m_done && co.m_startFrame != Frame && co.Ready(_phase))
                    co.Step();
            }
            Coroutines.RemoveAll(c => c.m_done);
        }
    }

    // ---- Coroutines ----

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float _seconds) { m_seconds = _seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSecondsRealtime(float _seconds) { m_seconds = _seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, FixedUpdate }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_current;
        private float m_resumeTime;
        internal bool m_done;
        internal int m_startFrame;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            m_owner = _owner;
            m_root = _routine;
            m_stack.Push(_routine);
            m_startFrame = Runtime.Frame;
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(Wait _phase)
        {
            switch (m_current)
            {
                case WaitForFixedUpdate _:
                    return _phase == Wait.FixedUpdate;
                case WaitForSeconds _:
                    return _phase == Wait.Frame && Time.time >= m_resumeTime - 1e-5f;
                case WaitForSecondsRealtime _:
                    return _phase == Wait.Frame && Time.unscaledTime >= m_resumeTime - 1e-5f;
                case Coroutine c:
                    return _phase == Wait.Frame && c.m_done;
                case AsyncOperation op:
                    return _phase == Wait.Frame && op.isDone;
                default:
                    return _phase == Wait.Frame;
            }
        }

        internal void Step()
        {
            while (!m_done)
            {
                if (m_owner.m_destroyed || !m_owner.gameObject.activeInHierarchy)
                {
                    Stop();
                    return;
                }
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                m_current = top.Current;
                if (m_current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (m_current is WaitForSeconds w)
                    m_resumeTime = Time.time + w.m_seconds;
                else if (m_current is WaitForSecondsRealtime wr)
                    m_resumeTime = Time.unscaledTime + wr.m_seconds;
                m_startFrame = Runtime.Frame;
                return;
            }
        }
    }

    public static class Time
    {
        private static float s_deltaTime;
        private static float s_fixedDeltaTime = 0.02f;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float timeScale = 1f;

        public static float deltaTime { get { return Runtime.InFixedStep ? s_fixedDeltaTime : s_deltaTime; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }

        /// <summary>
        /// No upper bound is put on a step, unlike Unity, which clamps deltaTime to
        /// Time.maximumDeltaTime. A long step here therefore also runs as many fixed steps as fit
        /// in it: 0.5 s at a fixed step of 0.02 s gives 25.
        /// </summary>
        internal static void Advance(float _dt)
        {
            unscaledTime += _dt;
            s_deltaTime = _dt * timeScale;
            time += s_deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = fixedTime = s_deltaTime = 0f;
            timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Each message, warnings and errors included, is written as plain text with a prefix to
        /// standard error, where Unity sends it to its console and log file with a log type and a
        /// stack trace.
        /// </summary>
        public static void Log(object _message) { Console.Error.WriteLine(_message); }
        public static void LogWarning(object _message) { Console.Error.WriteLine("Warning: " + _message); }
        public static void LogError(object _message) { Console.Error.WriteLine("Error: " + _message); }

        public static void LogException(Exception _e)
        {
            EngineHost.Errors.Add(_e);
            Console.Error.WriteLine("Exception: " + _e);
        }

        /// <summary>
        /// Both bodies are empty, so nothing is drawn; Unity draws these lines in the Scene view
        /// for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 _a, Vector3 _b, Color _c = default(Color), float _duration = 0f) { }
        public static void DrawRay(Vector3 _a, Vector3 _dir, Color _c = default(Color), float _duration = 0f) { }
    }

    /// <summary>
    /// La part de l'hôte (propre au stand-in, pas une API du moteur) : avancer les frames, remettre le monde à zéro,
    /// construire des objets dont les champs sont posés avant leur Awake, comme le ferait une scène.
    /// </summary>
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Reset()
        {
            Runtime.Reset();
            Errors.Clear();
        }

        public static void Step(int _frames = 1)
        {
            for (int i = 0; i < _frames; i++)
                Runtime.Step(FrameTime);
        }

        public static void Seconds(float _seconds)
        {
            Step(Mathf.Max(1, Mathf.CeilToInt(_seconds / FrameTime - 1e-4f)));
        }

        // Les composants ajoutés pendant _build ne s'éveillent qu'à la fin, une fois leurs champs posés
        public static T Build<T>(Func<T> _build)
        {
            Runtime.DeferDepth++;
            try
            {
                return _build();
            }
            finally
            {
                Runtime.EndDeferral();
            }
        }

        // Un modèle (prefab) : hors de la scène, ses scripts ne s'éveillent pas ; Instantiate en fait des copies vivantes
        public static GameObject MakePrefab(GameObject _go)
        {
            _go.m_isPrefab = true;
            foreach (Transform t in _go.GetComponentsInChildren<Transform>(true))
                Runtime.GameObjects.Remove(t.gameObject);
            return _go;
        }

        public static void Build(Action _build)
        {
            Build<object>(() => { _build(); return null; });
        }
    }
}
