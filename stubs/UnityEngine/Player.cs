// Stand-in for the Unity engine: the player loop (Awake, Start, Update, coroutines, Destroy), fixed-step time,
// input set by the host, the application, PlayerPrefs, the screen and Random.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Not a Unity API: the loop that the Unity player runs, driven by the host (the example or a test).
    public static class Player
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal long resumeFrame;
            internal double resumeTime;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static bool loaded;

        static long frameCount;
        public static double time => frameCount * Time.step;
        public static bool quit { get; internal set; }

        // A new player: an empty scene, time 0, the default window, full volume, the same random numbers.
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            startQueue.Clear();
            loaded = false;
            quit = false;
            frameCount = 0;
            Input.Clear();
            Random.InitState(0);
            AudioListener.volume = 1f;
            Screen.SetResolution(640, 360, false);
        }

        // Takes an object out of the scene: a prefab asset, never woken or updated itself.
        public static GameObject Asset(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        // Wakes the scene: the given objects first, then every active object in the order it was made.
        public static void Load(params GameObject[] first)
        {
            loaded = true;
            foreach (GameObject g in first.Concat(objects.ToArray()))
                Wake(g);
            EndOfFrame();
        }

        public static void Frame()
        {
            frameCount++;
            foreach (MonoBehaviour b in startQueue.ToArray())
                if (!b || b.enabled && b.gameObject.activeInHierarchy)
                {
                    startQueue.Remove(b);
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (GameObject g in objects.ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (b.started && b.enabled && g.activeInHierarchy)
                        Call(b, "Update");
            foreach (Routine r in routines.ToArray())
                if (frameCount >= r.resumeFrame && time + 1e-6 >= r.resumeTime && routines.Remove(r))
                    Step(r);
            EndOfFrame();
        }

        internal static void Wake(GameObject g)
        {
            if (!loaded || !g || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken)
                {
                    b.awoken = true;
                    startQueue.Add(b);
                    Call(b, "Awake");
                }
            foreach (Transform child in g.transform.children.ToArray())
                Wake(child.gameObject);
        }

        // Runs a coroutine up to its next yield; it goes on after a yield null next frame,
        // after WaitForSeconds once that much game time has passed, unless its object went inactive.
        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext() || !r.owner.gameObject.activeInHierarchy)
                return;
            r.resumeFrame = frameCount + 1;
            r.resumeTime = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            routines.Add(r);
        }

        internal static void StopCoroutines() => routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);

        static void Call(MonoBehaviour b, string method)
        {
            if (!b)
                return;
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void EndOfFrame()
        {
            foreach (Object o in destroyQueue.ToArray())
                if (o is GameObject g)
                    DestroyTree(g);
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            destroyQueue.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
            Input.Clear();
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToArray())
                DestroyTree(child.gameObject);
            g.transform.parent = null;
            g.destroyed = true;
            foreach (Component c in g.components)
                c.destroyed = true;
            objects.Remove(g);
        }
    }

    public static class Time
    {
        internal const double step = 0.02;
        public static float deltaTime => (float)step;
    }

    public static class Input
    {
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly bool[] mouse = new bool[3];

        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => mouse[button];

        // Not Unity's: the host presses a button or a mouse button for the next frame.
        public static void PressButton(string buttonName) => buttons.Add(buttonName);
        public static void PressMouse(int button) => mouse[button] = true;

        internal static void Clear()
        {
            buttons.Clear();
            Array.Clear(mouse);
        }
    }

    public static class Application
    {
        public static string version => "1.0";
        public static bool isEditor => false;

        // Settable here (read-only in Unity), so that a test can point it at a temporary folder.
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Eyeballs");

        public static void Quit() => Player.quit = true;
    }

    // Kept in a file under Application.persistentDataPath, one "key=value" a line.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    // A window on a 1920x1080 display.
    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Random
    {
        static System.Random itsRandom = new System.Random(0);

        public static void InitState(int seed) => itsRandom = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => itsRandom.Next(minInclusive, maxExclusive);
    }
}
