// Stand-in du moteur Unity (voir README.md) : entrées posées par l'hôte, préférences, application, écran, curseur.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Alpha1, Alpha2, Alpha3, F1, F5
    }

    // Les boutons, axes et touches sont posés par l'hôte (Press, Hold, Release, SetAxis)
    public static class Input
    {
        private static readonly HashSet<string> s_held = new HashSet<string>();
        private static readonly HashSet<string> s_down = new HashSet<string>();
        private static readonly HashSet<string> s_up = new HashSet<string>();
        private static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static bool GetButton(string _name) { return s_held.Contains(_name); }
        public static bool GetButtonDown(string _name) { return s_down.Contains(_name); }
        public static bool GetButtonUp(string _name) { return s_up.Contains(_name); }
        public static float GetAxis(string _name) { return s_axes.TryGetValue(_name, out float v) ? v : 0f; }
        public static bool GetKey(KeyCode _key) { return GetButton(_key.ToString()); }
        public static bool GetKey(string _name) { return GetButton(_name); }
        public static bool GetKeyDown(KeyCode _key) { return GetButtonDown(_key.ToString()); }

        // Pour l'hôte : un bouton (ou une touche, par le nom de son KeyCode) enfoncé pour la frame suivante
        public static void Hold(string _name)
        {
            if (s_held.Add(_name))
                s_down.Add(_name);
        }

        public static void Release(string _name)
        {
            if (s_held.Remove(_name))
                s_up.Add(_name);
        }

        // Enfoncé puis relâché : GetButtonDown vaut vrai une frame
        public static void Press(string _name)
        {
            Hold(_name);
            s_pressed.Add(_name);
        }

        private static readonly HashSet<string> s_pressed = new HashSet<string>();

        public static void SetAxis(string _name, float _value) { s_axes[_name] = _value; }

        internal static void EndOfFrame()
        {
            s_down.Clear();
            s_up.Clear();
            mouseScrollDelta = Vector2.zero;
            foreach (string name in s_pressed)
                Release(name);
            s_pressed.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_axes.Clear();
            s_pressed.Clear();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static void DeleteKey(string _key) { s_values.Remove(_key); }
        public static void DeleteAll() { s_values.Clear(); }
        /// <summary>
        /// Values live only in this dictionary for the run; Save does nothing here, while Unity's
        /// PlayerPrefs writes them to disk.
        /// </summary>
        public static void Save() { }
        public static void SetString(string _key, string _value) { s_values[_key] = _value; }
        public static void SetFloat(string _key, float _value) { s_values[_key] = _value; }
        public static string GetString(string _key, string _default = "") { return s_values.TryGetValue(_key, out object v) && v is string s ? s : _default; }
        public static float GetFloat(string _key, float _default = 0f) { return s_values.TryGetValue(_key, out object v) && v is float f ? f : _default; }
    }

    public static class Application
    {
        private static string s_dataPath;

        // Le dossier des fichiers de données du jeu (Save/, ProjectSettings/), copiés à côté du programme
        public static string dataPath
        {
            get { return s_dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
            set { s_dataPath = value; }
        }

        public static bool HasQuit { get; private set; }

        /// <summary>
        /// Quit only records HasQuit here; Unity's Application.Quit closes the running player.
        /// </summary>
        public static void Quit() { HasQuit = true; }

        internal static void Reset() { HasQuit = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 in this stub, whereas Unity's Screen reports the
        /// actual window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    // Les tracés de l'éditeur : rien n'est dessiné
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;
        public static void DrawLine(Vector3 _a, Vector3 _b) { }
        public static void DrawSphere(Vector3 _c, float _r) { }
        public static void DrawWireSphere(Vector3 _c, float _r) { }
        public static void DrawCube(Vector3 _c, Vector3 _s) { }
    }
}
