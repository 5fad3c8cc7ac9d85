// Stand-in for the Unity engine, not the engine: only the members that src/ and host/ use. It runs
// the scripts' lifecycle, coroutines and scene loads, and prints what the renderer would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Clones a prefab into the loaded scene, with copies of its components' fields, and wakes the copies.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)");
            foreach (var component in original.components)
                copy.Attach((Component)component.MemberwiseClone());
            Engine.Awake(copy);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(obj);
            Engine.routines.RemoveAll(r => r.owner.destroyed);
        }

        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        // A prefab is kept out of the scene; other objects join the loaded scene.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            if (!prefab) Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            var text = GetComponent<TMPro.TextMeshProUGUI>();
            Engine.Log(this, value ? "shown" + (text == null ? "" : " \"" + text.text + "\"") : "hidden");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Transform : Component { }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs up to the first yield at once; the rest follows as game time passes.
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        // Unity calls Awake, Start and Update by name, private ones too.
        internal void Call(string method) => GetType()
            .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Engine.Log(gameObject, "trigger " + name);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 1, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color Lerp(Color x, Color y, float t) =>
            new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        // Linear between the colour keys that surround the time.
        public Color Evaluate(float time)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Color.Lerp(keys[i - 1].color, keys[i].color, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].color;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => System.Math.Max(a, b);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? down;
        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public static class Application
    {
        public static bool isQuitting { get; internal set; }

        public static void Quit()
        {
            isQuitting = true;
            Engine.Log(null, "quit");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>
    /// The stand-in's frame loop and renderer, which host/ drives: the live objects, the game time,
    /// the waiting coroutines, and one printed line for each change a person would see.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
        internal static bool quiet;

        public static IReadOnlyList<GameObject> Objects => objects;
        static float time;
        public static TextWriter output = Console.Out;

        internal static void Log(GameObject source, string what)
        {
            if (!quiet) output.WriteLine($"[{time,6:0.0}s] {source?.name ?? "Game"}: {what.Replace("\n", " / ")}");
        }

        // Destroys every object, so that the game can start afresh.
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            time = 0;
            Application.isQuitting = false;
        }

        internal static void Awake(GameObject obj)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                if (!obj.destroyed && obj.activeSelf) behaviour.Call("Awake");
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && routine.MoveNext())
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// One frame: advances game time, runs Start then Update, resumes the coroutines that are due.
        /// Tells whether anything still waits: a coroutine, or a Start not yet run.
        /// </summary>
        public static bool Step(float seconds, KeyCode? pressed = null)
        {
            time += seconds;
            Input.down = pressed;
            foreach (var behaviour in Behaviours())
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            foreach (var behaviour in Behaviours())
                if (!behaviour.destroyed) behaviour.Call("Update");
            foreach (var due in routines.Where(r => r.due <= time).ToList())
            {
                routines.Remove(due);
                Resume(due.owner, due.routine);
            }
            Input.down = null;
            return routines.Count > 0 || Behaviours().Any(b => !b.started);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        // Set by host/: creates the objects of the scene with that build index.
        public static Action<int> builder;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            int first = Engine.Objects.Count;
            active.buildIndex = sceneBuildIndex;
            Engine.quiet = true;
            builder(sceneBuildIndex);
            Engine.quiet = false;
            Engine.Log(null, "scene " + sceneBuildIndex + " loaded");
            foreach (var obj in Engine.Objects.Skip(first).ToList())
            {
                if (obj.activeSelf && obj.GetComponent<TMPro.TextMeshProUGUI>()?.text is { Length: > 0 } text)
                    Engine.Log(obj, "\"" + text + "\"");
                Engine.Awake(obj);
            }
        }
    }
}
