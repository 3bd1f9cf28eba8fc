// Stand-in for the Unity engine: the player loop that the host drives. A step is one fixed
// 0.02 s tick: posted callbacks, Start, FixedUpdate, input, Update, due Invokes and coroutines, deferred
// Destroy, then a requested scene load. Everything the player would see goes to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float StepSeconds = 0.02f;

        class Timer
        {
            public MonoBehaviour owner;
            public double due;
            public string method;
            public IEnumerator routine;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Action> posted = new List<Action>();
        static readonly List<Object> doomed = new List<Object>();
        static long steps;
        static string pendingScene;

        /// <summary>Scene builders by name, filled by the host.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<string> Log = new List<string>();
        public static TextWriter Output = Console.Out;
        public static int Errors { get; private set; }
        public static string SceneName { get; private set; }
        public static bool Loading { get; private set; }
        public static double Time { get { return steps * (double)StepSeconds; } }
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void Write(string line)
        {
            Log.Add(line);
            Output?.WriteLine(line);
        }

        public static void Error(string message)
        {
            Errors++;
            Write("error " + message);
        }

        /// <summary>Drops every object, timer, preference and setting, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { MarkDead(go); }
            objects.Clear();
            timers.Clear();
            posted.Clear();
            doomed.Clear();
            Log.Clear();
            Errors = 0;
            steps = 0;
            pendingScene = null;
            SceneName = null;
            PlayerPrefs.Clear();
            Application.ReadSettings();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
        }

        /// <summary>Makes objects as a scene does: all of them first, then Awake on the active ones.</summary>
        public static void Build(Action builder)
        {
            Loading = true;
            try { builder(); }
            finally { Loading = false; }
            foreach (GameObject go in Objects)
            {
                if (go.activeInHierarchy) { AwakeTree(go); }
            }
        }

        public static void Step() { Step(null); }

        /// <summary>One step; input, such as a tap, lands after FixedUpdate, where Unity handles it.</summary>
        public static void Step(Action input)
        {
            steps++;
            // Replies and the requests they make in turn all arrive within the step.
            while (posted.Count > 0)
            {
                Action call = posted[0];
                posted.RemoveAt(0);
                Guard("callback", call);
            }

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
            {
                if (b.awoken && !b.started && b.enabled && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per step, before Update. Unity instead runs it zero or
            // more times per frame, depending on how much time the frame covered.
            foreach (MonoBehaviour b in live) { if (b.started && b.enabled && Alive(b)) { Send(b, "FixedUpdate"); } }
            if (input != null) { Guard("input", input); }
            foreach (MonoBehaviour b in live) { if (b.started && b.enabled && Alive(b)) { Send(b, "Update"); } }

            foreach (Timer t in timers.ToArray())
            {
                if (t.due > Time + 1e-6) { continue; }
                timers.Remove(t);
                // Only destruction of the owner is checked, so a coroutine keeps running while its
                // object is inactive. Unity stops coroutines when the object is deactivated.
                if (t.owner.Dead) { continue; }
                if (t.routine != null) { Resume(t); }
                else { Send(t.owner, t.method); }
            }

            Flush();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        public static void Run(double seconds)
        {
            long count = (long)Math.Round(seconds / StepSeconds);
            for (long i = 0; i < count; i++) { Step(); }
        }

        /// <summary>Runs an action later, at the start of the next step, as an asynchronous reply.</summary>
        public static void Post(Action call) { posted.Add(call); }

        /// <summary>Calls an action as Unity calls a script: an exception is logged and counted.</summary>
        public static void Guard(string what, Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) { e = e.InnerException; }
                Errors++;
                Write("exception in " + what + ": " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void RequestLoad(string scene) { pendingScene = scene; }

        static void Load(string scene)
        {
            if (!Scenes.TryGetValue(scene, out Action builder))
            {
                Error("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in Objects)
            {
                if (!go.transform.root.gameObject.persistent) { Kill(go); }
            }
            SceneName = scene;
            Write("scene " + scene);
            Build(builder);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) { return; }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.Dead)
                {
                    b.awoken = true;
                    // Only Awake is sent here. OnEnable is never sent, unlike Unity, which calls
                    // it right after Awake on enabled scripts.
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) { AwakeTree(child.gameObject); }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !doomed.Contains(obj)) { doomed.Add(obj); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time + time });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The routine runs even when the owner's object is inactive. Unity refuses to start a
            // coroutine there and logs an error.
            Resume(new Timer { owner = owner, routine = routine });
            // The returned Coroutine is not tied to the routine, so yielding it only delays the
            // outer routine by one step. In Unity the outer routine waits until the inner one
            // finishes.
            return new Coroutine();
        }

        /// <summary>Sends a message by name to a script, private methods too; absent ones are skipped.</summary>
        public static void Send(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m != null) { Guard(target.GetType().Name + "." + method, () => m.Invoke(target, args)); }
        }

        static MethodInfo FindMethod(Type type, string method, int argCount)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && m.GetParameters().Length == argCount) { return m; }
                }
            }
            return null;
        }

        static void Resume(Timer t)
        {
            bool more = false;
            Guard(t.owner.GetType().Name + " coroutine", () => more = t.routine.MoveNext());
            if (!more) { return; }
            WaitForSeconds wait = t.routine.Current as WaitForSeconds;
            t.due = Time + (wait != null ? wait.seconds : StepSeconds / 2);
            timers.Add(t);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b) { list.Add(b); }
                }
            }
            return list;
        }

        static bool Alive(MonoBehaviour b) { return !b.Dead && b.gameObject.activeInHierarchy; }

        static void Flush()
        {
            Object[] list = doomed.ToArray();
            doomed.Clear();
            foreach (Object obj in list)
            {
                // Destroyed objects and components get no OnDestroy message, unlike Unity.
                if (obj is GameObject go) { Kill(go); }
                else if (obj is Component c && !c.Dead)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else { obj.destroyed = true; }
            }
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) { return; }
            go.transform.parent = null;
            MarkDead(go);
        }

        static void MarkDead(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) { MarkDead(child.gameObject); }
        }
    }
}
