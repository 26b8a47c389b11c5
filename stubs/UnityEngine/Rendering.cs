// Stand-in du moteur Unity (voir README.md) : rendu, caméras, lumières, particules, animation et son.
// Rien n'est dessiné ni joué : chaque objet garde les valeurs posées et les rend à la lecture.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 256;
        public int height = 256;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int _width, int _height) { width = _width; height = _height; }
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Rect textureRect { get { return rect; } }

        public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot)
        {
            return new Sprite { texture = _texture, rect = _rect, name = _texture != null ? _texture.name : "" };
        }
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

        public static Shader Find(string _name)
        {
            if (!s_shaders.TryGetValue(_name, out Shader shader))
                s_shaders[_name] = shader = new Shader { name = _name };
            return shader;
        }

        public static int PropertyToID(string _name) { return _name.GetHashCode(); }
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

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;

        public bool HasProperty(string _name) { return m_properties.ContainsKey(_name); }
        public void SetFloat(string _name, float _value) { m_properties[_name] = _value; }
        public void SetInt(string _name, int _value) { m_properties[_name] = (float)_value; }
        public void SetColor(string _name, Color _value) { m_properties[_name] = _value; }
        public void SetVector(string _name, Vector4 _value) { m_properties[_name] = _value; }
        public void SetTexture(string _name, Texture _value) { m_properties[_name] = _value; }
        public float GetFloat(string _name) { return m_properties.TryGetValue(_name, out object v) && v is float f ? f : 0f; }
        public int GetInt(string _name) { return (int)GetFloat(_name); }
        public Color GetColor(string _name) { return m_properties.TryGetValue(_name, out object v) && v is Color c ? c : Color.white; }
        public Vector4 GetVector(string _name) { return m_properties.TryGetValue(_name, out object v) && v is Vector4 c ? c : default(Vector4); }
        public Texture GetTexture(string _name) { return m_properties.TryGetValue(_name, out object v) ? v as Texture : null; }
        public void EnableKeyword(string _keyword) { m_properties["#" + _keyword] = true; }
        public void DisableKeyword(string _keyword) { m_properties.Remove("#" + _keyword); }
    }

    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        [NonSerialized] private bool m_ownMaterials;
        public bool enabled = true;

        // material : la copie propre à cet objet (créée à la première lecture) ; sharedMaterial : le matériau commun
        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { m_materials = new[] { value }; m_ownMaterials = false; }
        }

        public Material[] sharedMaterials
        {
            get { return m_materials.ToArray(); }
            set { m_materials = value.ToArray(); m_ownMaterials = false; }
        }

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

        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_positions = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth;
        public float endWidth;

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public void SetPosition(int _index, Vector3 _position) { m_positions[_index] = _position; }
        public Vector3 GetPosition(int _index) { return m_positions[_index]; }
        public void SetPositions(Vector3[] _positions) { m_positions = _positions.ToArray(); }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public enum LightType { Spot, Directional, Point, Area }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public float spotAngle = 30f;
        public Color color = Color.white;
        public LightType type = LightType.Point;
    }

    public class Camera : Behaviour
    {
        internal static Camera s_main;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;
        public float depth;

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

        public Vector3 WorldToViewportPoint(Vector3 _world)
        {
            Vector3 s = WorldToScreenPoint(_world);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _screen)
        {
            float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (_screen.x / pixelWidth * 2f - 1f) * aspect / f * _screen.z;
            float y = (_screen.y / pixelHeight * 2f - 1f) / f * _screen.z;
            return transform.TransformPoint(new Vector3(x, y, _screen.z));
        }

        public Ray ScreenPointToRay(Vector3 _screen)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(_screen.x, _screen.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }
    }

    public static class Graphics
    {
        public static void Blit(Texture _source, RenderTexture _dest) { }
        public static void Blit(Texture _source, RenderTexture _dest, Material _material) { }
    }

    // Joue dès sa création (playOnAwake), le temps de sa durée s'il ne boucle pas ; vivant ensuite le temps de vie des particules
    public class ParticleSystem : Component
    {
        [NonSerialized] private bool? m_playing;
        [NonSerialized] private float m_playTime = Time.time;
        [NonSerialized] private float m_stopTime = float.NegativeInfinity;
        private MainModule m_main = new MainModule { duration = 5f, startLifetime = 5f, startSize = 1f, startSpeed = 5f, startColor = Color.white, loop = true, playOnAwake = true };
        private EmissionModule m_emission = new EmissionModule { enabled = true, rateOverTime = 10f };
        private ShapeModule m_shape = new ShapeModule { enabled = true, radius = 1f, angle = 25f };

        public class MainModule
        {
            public float duration;
            public bool loop;
            public int maxParticles = 1000;
            public MinMaxCurve startRotationY;
            public bool playOnAwake;
            public MinMaxCurve startLifetime;
            public MinMaxCurve startSize;
            public MinMaxCurve startSpeed;
            public MinMaxGradient startColor;
            public float simulationSpeed = 1f;
        }

        public class EmissionModule
        {
            public bool enabled;
            public MinMaxCurve rateOverTime;
            public float rateOverTimeMultiplier { get { return rateOverTime.constant; } set { rateOverTime.constant = value; } }
        }

        public class ShapeModule
        {
            public bool enabled;
            public float radius;
            public float angle;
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

        public void Play(bool _withChildren) { Play(); }
        public void Pause() { m_playing = false; }

        public void Stop()
        {
            if (isPlaying)
                m_stopTime = Time.time;
            m_playing = false;
        }

        public void Stop(bool _withChildren) { Stop(); }

        public bool IsAlive()
        {
            float end = isPlaying ? Time.time : Mathf.Max(m_stopTime, (m_playing ?? m_main.playOnAwake) ? m_playTime + m_main.duration : float.NegativeInfinity);
            return isPlaying || Time.time < end + m_main.startLifetime.constant;
        }
        public bool IsAlive(bool _withChildren) { return IsAlive(); }
    }

    [Serializable]
    public struct MinMaxCurve
    {
        public float constant;
        public MinMaxCurve(float _constant) { constant = _constant; }
        public static implicit operator MinMaxCurve(float _constant) { return new MinMaxCurve(_constant); }
    }

    [Serializable]
    public struct MinMaxGradient
    {
        public Color color;
        public MinMaxGradient(Color _color) { color = _color; }
        public static implicit operator MinMaxGradient(Color _color) { return new MinMaxGradient(_color); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private bool m_playing;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;
        public float volume = 1f;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = true; time = 0f; }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void UnPause() { m_playing = true; }
        public void PlayOneShot(AudioClip _clip, float _volume = 1f) { }
    }

    // Les paramètres de l'Animator sont gardés et relus ; pas de machine à états (l'hôte en joue la part utile)
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        public bool applyRootMotion;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string _name, bool _value) { m_parameters[_name] = _value; }
        public bool GetBool(string _name) { return m_parameters.TryGetValue(_name, out object v) && v is bool b && b; }
        public void SetFloat(string _name, float _value) { m_parameters[_name] = _value; }
        public void SetFloat(string _name, float _value, float _dampTime, float _deltaTime) { m_parameters[_name] = _value; }
        public float GetFloat(string _name) { return m_parameters.TryGetValue(_name, out object v) && v is float f ? f : 0f; }
        public void SetInteger(string _name, int _value) { m_parameters[_name] = _value; }
        public int GetInteger(string _name) { return m_parameters.TryGetValue(_name, out object v) && v is int i ? i : 0; }
        public void SetTrigger(string _name) { m_parameters[_name] = true; }
        public void ResetTrigger(string _name) { m_parameters[_name] = false; }
        public bool HasParameter(string _name) { return m_parameters.ContainsKey(_name); }
        public static int StringToHash(string _name) { return _name.GetHashCode(); }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
        public int shortNameHash;
        public bool IsName(string _name) { return Animator.StringToHash(_name) == shortNameHash; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
        public virtual void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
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

        public static AnimationCurve Linear(float _t0, float _v0, float _t1, float _v1)
        {
            return new AnimationCurve(new Keyframe(_t0, _v0), new Keyframe(_t1, _v1));
        }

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
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    // Garde les paramètres exposés (volumes en dB)
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> m_values = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string _name, float _value)
        {
            m_values[_name] = _value;
            return true;
        }

        public bool GetFloat(string _name, out float _value) { return m_values.TryGetValue(_name, out _value); }
    }
}
