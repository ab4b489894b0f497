// Stand-in for the Unity engine: input that the host sets, the immediate-mode GUI, the screen and
// the platform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, B, Space }

    public enum TouchPhase { Began, Moved, Stationary }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The Set members are the host's; a Down or Up is a change since the last frame.
    /// </summary>
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static bool mouse, lastMouse;
        static List<Vector2> touches = new List<Vector2>(), lastTouches = new List<Vector2>();
        public static Vector3 mousePosition;

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouse(Vector2 position, bool down) { mousePosition = position; mouse = down; }
        public static void SetTouches(params Vector2[] fingers) { touches = fingers.ToList(); }

        internal static void Reset()
        {
            axes.Clear();
            keys.Clear();
            touches.Clear();
            mouse = false;
            EndFrame();
        }

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastMouse = mouse;
            lastTouches = touches.ToList();
        }

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouse && !lastMouse; }
        public static bool GetMouseButtonUp(int button) { return !mouse && lastMouse; }
        public static int touchCount { get { return touches.Count; } }

        /// <summary>
        /// Fingers are told apart by their order: a new one has Began, one that stays put is
        /// Stationary, and one that has moved since the last frame has Moved.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            Vector2 p = touches[index];
            TouchPhase phase = index >= lastTouches.Count ? TouchPhase.Began : p == lastTouches[index] ? TouchPhase.Stationary : TouchPhase.Moved;
            return new Touch { position = p, phase = phase };
        }
    }

    public static class Application
    {
        public static bool isMobilePlatform;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    /// <summary>
    /// Controls in screen pixels from the top left. A mouse press inside a control picks or clicks
    /// it on that frame; texts holds what this frame's OnGUI drew, for the host to read.
    /// </summary>
    public static class GUI
    {
        public static List<string> texts = new List<string>();

        static bool Pressed(Rect r)
        {
            return Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = position.height / rows;
            for (int i = 0; i < texts.Length; i++)
            {
                GUI.texts.Add(texts[i]);
                if (Pressed(new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h))) selected = i;
            }
            return selected;
        }

        public static bool Button(Rect position, string text) { texts.Add(text); return Pressed(position); }
        public static void Box(Rect position, string text) { texts.Add(text); }
        public static void Label(Rect position, string text) { texts.Add(text); }
    }
}
