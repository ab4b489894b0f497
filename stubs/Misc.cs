// Stand-in for the Unity engine: sound (no audio is played), stored preferences, scene loading,
// the UI's canvas, text and pointer events, and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class Canvas : Behaviour { }

    public class SerializeField : Attribute { }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Remembers the scene asked for in loaded; the host builds scenes.
    /// </summary>
    public static class SceneManager
    {
        public static string loaded;
        public static void LoadScene(string sceneName) { loaded = sceneName; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
