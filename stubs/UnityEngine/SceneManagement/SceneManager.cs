// Stand-in du moteur Unity (voir README.md) : les scènes. Le contenu d'une scène est construit par l'hôte
// quand elle devient active (sceneLoaded).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_readyFrame;
        internal string m_scene;
        private bool m_activated;

        public bool allowSceneActivation = true;
        public bool isDone { get { return m_activated; } }

        internal bool TryActivate()
        {
            if (m_activated || Runtime.Frame < m_readyFrame || !allowSceneActivation)
                return false;
            m_activated = true;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        private readonly SceneData m_data;

        internal Scene(SceneData _data) { m_data = _data; }

        public string name { get { return m_data?.name; } }

        public GameObject[] GetRootGameObjects()
        {
            SceneData data = m_data;
            return Runtime.GameObjects.Where(g => g.transform.parent == null && g.m_scene == data).ToArray();
        }

        public static bool operator ==(Scene _a, Scene _b) { return _a.m_data == _b.m_data; }
        public static bool operator !=(Scene _a, Scene _b) { return _a.m_data != _b.m_data; }
        public override bool Equals(object _o) { return _o is Scene s && s == this; }
        public override int GetHashCode() { return m_data != null ? m_data.GetHashCode() : 0; }
    }

    public static class SceneManager
    {
        private static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Runtime.ActiveScene.Handle; }

        public static AsyncOperation LoadSceneAsync(string _name)
        {
            // Any name is queued without checking that the scene exists, unlike Unity, which logs
            // an error for a scene missing from the build settings; here the scene becomes active
            // at the first EndOfFrame from the next frame on, once allowSceneActivation allows it.
            AsyncOperation op = new AsyncOperation { m_scene = _name, m_readyFrame = Runtime.Frame + 1 };
            s_loads.Add(op);
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in s_loads.ToArray())
            {
                if (op.TryActivate())
                {
                    s_loads.Remove(op);
                    Activate(op.m_scene);
                }
            }
        }

        // Les objets non gardés (DontDestroyOnLoad) partent, la nouvelle scène devient active
        private static void Activate(string _name)
        {
            Scene old = GetActiveScene();
            foreach (GameObject go in old.GetRootGameObjects())
                Runtime.DestroyNow(go);
            Runtime.Destroys.RemoveAll(d => d.obj.m_destroyed);
            Runtime.ActiveScene = new SceneData { name = _name };
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            s_loads.Clear();
            sceneLoaded = null;
        }
    }
}
