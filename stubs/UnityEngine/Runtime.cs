// Stand-in for the Unity engine: resources, rendering, sound, input, PlayerPrefs and Application.
// Nothing is drawn or heard: a sprite or a clip is a blank placeholder named after its resource path,
// and a sound that plays prints a line naming its clip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab as T;
            }
            // A missing path gives null here only for GameObject; any other type gets a new blank
            // asset named after the path, while Unity returns null for every missing asset.
            if (typeof(T) == typeof(GameObject))
            {
                return null;
            }
            T blank = (T)Activator.CreateInstance(typeof(T));
            blank.name = path;
            return blank;
        }

        /// <summary>
        /// Any path that is not a prefab gives a new AudioClip instead of the null Unity returns
        /// for a missing asset.
        /// </summary>
        public static Object Load(string path) =>
            Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : new AudioClip { name = path };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
        public bool enabled = true;
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// One fixed camera is returned, unlike Unity, which looks for the enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get; } = new Camera();

        /// <summary>The host taps in world units: the point comes back as it is.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip) => Debug.Log("[sound] " + clip?.name);

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[music] " + clip?.name);
        }

        public void Stop() => isPlaying = false;
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static bool tapped;

        public static Vector3 mousePosition { get; internal set; }

        public static Touch[] touches => tapped ? new[] { new Touch { phase = TouchPhase.Began } } : new Touch[0];

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetKeyDown(string name) => keys.Contains(name);

        public static bool GetMouseButtonDown(int button) => button == 0 && tapped;

        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>Kept in a file of key=value lines, so that it survives a restart.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestScene(levelName);

        public static void OpenURL(string url) => Debug.Log("[open URL] " + url);

        /// <summary>
        /// Only a line is printed and the program keeps running, while Unity shuts the player down.
        /// </summary>
        public static void Quit() => Debug.Log("[quit]");
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
