// Stand-in for the Unity engine: the frame loop, which the host drives, with the script
// messages, coroutines and Invoke in the engine's order, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float time { get { return (float)now; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// Not part of the engine's API: the host's side of it. Load builds a scene, Frame runs one frame.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double due;
            public int frame;
            public bool done;
        }

        internal static bool loading;
        static int frameCount;
        static double fixedTime;
        static List<Routine> routines = new List<Routine>();
        static List<Routine> invokes = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Empties the world and resets time and input, then builds a scene with everything inactive and
        /// activates it, so that Awake sees the fields that build set, as after a scene load.
        /// </summary>
        public static void Load(Action build)
        {
            GameObject.all.Clear();
            routines.Clear();
            invokes.Clear();
            Time.now = fixedTime = 0;
            Time.timeScale = 1f;
            Input.Reset();
            loading = true;
            build();
            loading = false;
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent is null).ToArray())
            {
                Wake(g);
            }
        }

        /// <summary>
        /// Calls Awake and OnEnable on the scripts of the object and its children that have become
        /// active and enabled.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (loading) return;
            bool live = g.activeInHierarchy;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                if (live && !b.awake)
                {
                    b.awake = true;
                    Send(b, "Awake");
                }
                bool on = live && b.enabled && !b.destroyed;
                if (on && !b.onEnabled)
                {
                    b.onEnabled = true;
                    Send(b, "OnEnable");
                }
                b.onEnabled = on;
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the script's method of that name with no parameters, if it has one.
        /// </summary>
        internal static object Send(Component c, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((c.GetType(), name), out m))
            {
                m = methods[(c.GetType(), name)] = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            return m == null ? null : m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static bool Live(Behaviour b)
        {
            return b.onEnabled && b.gameObject.activeInHierarchy;
        }

        static void Call(string message, List<Behaviour> scripts)
        {
            foreach (Behaviour b in scripts)
            {
                if (Live(b) && b.started) Send(b, message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            Step(new Routine { owner = owner, name = name, body = body });
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner && r.name == name))
            {
                r.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay)
        {
            invokes.Add(new Routine { owner = owner, name = name, due = Time.now + delay });
        }

        /// <summary>
        /// Runs the routine to its next yield and files it under what it waits for.
        /// </summary>
        static void Step(Routine r)
        {
            routines.Remove(r);
            if (r.done || !r.body.MoveNext()) return;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = wait == null ? 0 : Time.now + wait.seconds;
            r.frame = frameCount;
            routines.Add(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                object wait = r.body.Current;
                if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (endOfFrame ? wait is WaitForEndOfFrame : !(wait is WaitForEndOfFrame) && r.frame < frameCount
                    && Time.now + 1e-5 >= r.due && (!(wait is WaitUntil) || ((WaitUntil)wait).predicate()))
                {
                    Step(r);
                }
            }
        }

        /// <summary>
        /// Runs one frame: Start, pointer presses, FixedUpdate, Update, coroutines, due Invokes,
        /// LateUpdate, OnGUI, end-of-frame coroutines; then the input of this frame becomes the last.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            List<Behaviour> scripts = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList<Behaviour>();
            foreach (Behaviour b in scripts)
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy && g.transform is RectTransform).ToArray())
                {
                    if (((RectTransform)g.transform).rect.Contains(Input.mousePosition))
                    {
                        foreach (IPointerDownHandler h in g.components.OfType<IPointerDownHandler>())
                        {
                            h.OnPointerDown(new PointerEventData { position = Input.mousePosition });
                        }
                    }
                }
            }
            Time.now += Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-5)
            {
                fixedTime += Time.fixedDeltaTime;
                Call("FixedUpdate", scripts);
            }
            Call("Update", scripts);
            Resume(false);
            foreach (Routine r in invokes.Where(r => Time.now + 1e-5 >= r.due).ToArray())
            {
                invokes.Remove(r);
                if (!r.owner.destroyed) Send(r.owner, r.name);
            }
            Call("LateUpdate", scripts);
            GUI.texts.Clear();
            Call("OnGUI", scripts);
            Resume(true);
            Input.EndFrame();
        }
    }
}
