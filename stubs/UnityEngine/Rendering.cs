// Stand-in du moteur Unity (voir README.md) : rendu, caméras, lumières, particules, animation et son.
// Rien n'est dessiné ni joué : chaque objet garde les valeurs posées et les rend à la lecture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are dropped and nothing is stored, unlike Unity, where a Texture2D
        /// keeps them as its width and height.
        /// </summary>
        public Texture2D(int _width, int _height) { }
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Rect rect;
        public Rect textureRect { get { return rect; } }
    }

    public class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Vector3[] vertices = new Vector3[0];
        public int vertexCount { get { return vertices.Length; } }
    }

    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset(string _text) { m_text = _text; }

        public string text { get { return m_text; } }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader, made on the first request and reused for later requests with
        /// that name, whereas Unity's Shader.Find returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string _name)
        {
            if (!s_shaders.TryGetValue(_name, out Shader shader))
                s_shaders[_name] = shader = new Shader { name = _name };
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();
        public Shader shader;

        public Material(Shader _shader) { shader = _shader; name = _shader != null ? _shader.name : ""; }

        public Material(Material _source)
        {
            shader = _source.shader;
            name = _source.name;
            m_properties = new Dictionary<string, object>(_source.m_properties);
        }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);

        public void SetFloat(string _name, float _value) { m_properties[_name] = _value; }
        public void SetColor(string _name, Color _value) { m_properties[_name] = _value; }
        public void SetVector(string _name, Vector4 _value) { m_properties[_name] = _value; }
        public void SetTexture(string _name, Texture _value) { m_properties[_name] = _value; }
        public float GetFloat(string _name) { return m_properties.TryGetValue(_name, out object v) && v is float f ? f : 0f; }
        public Color GetColor(string _name) { return m_properties.TryGetValue(_name, out object v) && v is Color c ? c : Color.white; }
        public Texture GetTexture(string _name) { return m_properties.TryGetValue(_name, out object v) ? v as Texture : null; }
    }

    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        [NonSerialized] private bool m_ownMaterials;
        public bool enabled = true;

        // material(s) : la copie propre à cet objet, faite à la première lecture
        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { m_materials = new[] { value }; m_ownMaterials = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!m_ownMaterials)
                {
                    if (m_materials.Length == 0)
                        m_materials = new[] { new Material(Shader.Find("Standard")) };
                    m_materials = m_materials.Select(m => m != null ? new Material(m) : null).ToArray();
                    m_ownMaterials = true;
                }
                return m_materials.ToArray();
            }
            set { m_materials = value.ToArray(); m_ownMaterials = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Reading mesh gives back the shared mesh itself, unlike Unity, where the first read of
        /// MeshFilter.mesh duplicates the shared mesh so that later edits stay with this filter
        /// only.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int _index, Vector3 _position) { m_positions[_index] = _position; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        internal static Camera s_main;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        // La caméra étiquetée "MainCamera"
        public static Camera main
        {
            get
            {
                if (s_main == null || !s_main.isActiveAndEnabled)
                    s_main = FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
                return s_main;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Projection perspective : x et y en pixels, z la profondeur devant la caméra
        public Vector3 WorldToScreenPoint(Vector3 _world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (_world - transform.position);
            float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depthZ = Mathf.Abs(local.z) > 1e-6f ? local.z : 1e-6f;
            float x = local.x * f / aspect / depthZ;
            float y = local.y * f / depthZ;
            return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, local.z);
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// The body is empty, so the destination texture is left as it was, whereas Unity renders
        /// the source into the destination through the material.
        /// </summary>
        public static void Blit(Texture _source, RenderTexture _dest, Material _material) { }
    }

    // Joue dès sa création (playOnAwake), le temps de sa durée s'il ne boucle pas ; vivant ensuite le temps de vie des particules
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool? m_playing;
        [NonSerialized] private float m_playTime = Time.time;
        [NonSerialized] private float m_stopTime = float.NegativeInfinity;
        private MainModule m_main = new MainModule { duration = 5f, startLifetime = 5f, loop = true, playOnAwake = true };
        private EmissionModule m_emission = new EmissionModule { rateOverTime = 10f };
        private ShapeModule m_shape = new ShapeModule();

        [Serializable]
        public class MainModule
        {
            public float duration;
            public bool loop;
            public int maxParticles = 1000;
            public MinMaxCurve startRotationY;
            public bool playOnAwake;
            public MinMaxCurve startLifetime;
        }

        [Serializable]
        public class EmissionModule
        {
            public MinMaxCurve rateOverTime;
            public float rateOverTimeMultiplier { get { return rateOverTime.constant; } set { rateOverTime.constant = value; } }
        }

        [Serializable]
        public class ShapeModule
        {
            public Vector3 scale = Vector3.one;
            public Mesh mesh;
        }

        public MainModule main { get { return m_main; } }
        public EmissionModule emission { get { return m_emission; } }
        public ShapeModule shape { get { return m_shape; } }

        public bool loop { get { return m_main.loop; } set { m_main.loop = value; } }

        public bool isPlaying
        {
            get { return (m_playing ?? m_main.playOnAwake) && (m_main.loop || Time.time < m_playTime + m_main.duration); }
        }

        public void Play()
        {
            if (!isPlaying)
                m_playTime = Time.time;
            m_playing = true;
        }


        public void Stop()
        {
            if (isPlaying)
                m_stopTime = Time.time;
            m_playing = false;
        }


        public bool IsAlive()
        {
            float end = isPlaying ? Time.time : Mathf.Max(m_stopTime, (m_playing ?? m_main.playOnAwake) ? m_playTime + m_main.duration : float.NegativeInfinity);
            return isPlaying || Time.time < end + m_main.startLifetime.constant;
        }
    }

    [Serializable]
    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float _constant) { constant = _constant; }
        public static implicit operator MinMaxCurve(float _constant) { return new MinMaxCurve(_constant); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_playing;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;

        /// <summary>
        /// The flag changes only through Play and Stop, so a source keeps reporting that it plays
        /// after its clip would have ended, and Play counts even with no clip; in Unity, isPlaying
        /// turns false once a non-looping clip has finished.
        /// </summary>
        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
    }

    // Les paramètres de l'Animator sont gardés et relus ; pas de machine à états (l'hôte en joue la part utile)
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        public bool applyRootMotion;

        public void SetBool(string _name, bool _value) { m_parameters[_name] = _value; }
        public bool GetBool(string _name) { return m_parameters.TryGetValue(_name, out object v) && v is bool b && b; }
        public void SetFloat(string _name, float _value) { m_parameters[_name] = _value; }
        /// <summary>
        /// The damp and delta times are ignored and the value is set at once, while Unity moves the
        /// parameter toward the value over the damp time.
        /// </summary>
        public void SetFloat(string _name, float _value, float _dampTime, float _deltaTime) { m_parameters[_name] = _value; }
        public float GetFloat(string _name) { return m_parameters.TryGetValue(_name, out object v) && v is float f ? f : 0f; }
        public void SetInteger(string _name, int _value) { m_parameters[_name] = _value; }
        /// <summary>
        /// With no state machine to use it up, a trigger stays set, and reads as true through
        /// GetBool, until something writes false over it; Unity resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string _name) { m_parameters[_name] = true; }
    }

    public class AnimationClip : Object { }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
        public virtual void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public Keyframe(float _time, float _value) { time = _time; value = _value; }
    }

    // Courbe évaluée par interpolation linéaire entre ses clés
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] _keys) { keys = _keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>
        /// Keys have no tangents here, so between two keys the curve is a straight line: keys (0,
        /// 0) and (2, 4) give 2 at time 1. Unity instead follows a cubic shape set by each key's
        /// tangents.
        /// </summary>
        public float Evaluate(float _time)
        {
            if (keys == null || keys.Length == 0)
                return 0f;
            if (_time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (_time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, _time));
            }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Audio
{
    // Garde les paramètres exposés (volumes en dB)
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> m_values = new System.Collections.Generic.Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and stored, and true always comes back, whereas Unity's SetFloat
        /// returns false for a name that is not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string _name, float _value)
        {
            m_values[_name] = _value;
            return true;
        }

        public bool GetFloat(string _name, out float _value) { return m_values.TryGetValue(_name, out _value); }
    }
}
