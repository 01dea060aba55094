// The engine stand-in's own host surface, standing in for the engine's player loop: the host program
// registers the scenes and resources, and the stand-in loads a scene and runs frames, calling the
// scripts' messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) and coroutines in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading, asset;
        internal static AsyncOperation pending;
        internal static int activeScene, frame;
        internal static double time;

        public static bool quit { get; private set; }

        class Routine
        {
            public MonoBehaviour owner;
            public string methodName;
            public IEnumerator steps;
            public int frame;
            public bool fixedStep;
            public double until;
        }

        // Drops every object, scene and resource without calling the scripts, as a process end does.
        public static void Reset()
        {
            foreach (var g in objects)
                Kill(g);
            objects.Clear();
            resources.Clear();
            scenes.Clear();
            routines.Clear();
            pending = null;
            quit = false;
            activeScene = frame = 0;
            time = 0;
        }

        // For tests: PlayerPrefs start empty and are never written to a file.
        public static void ForgetPrefs()
        {
            PlayerPrefs.file = null;
            PlayerPrefs.values = new Dictionary<string, double>();
        }

        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static void AddResource(string path, Object resource) => resources[path] = resource;

        // Objects made here are assets, as prefabs are: outside the scene, never awakened nor found.
        public static T Asset<T>(Func<T> make)
        {
            asset = true;
            try { return make(); }
            finally { asset = false; }
        }

        /// <summary>
        /// Each frame runs Start, then coroutines waiting on WaitForFixedUpdate, then Update, then
        /// the other due coroutines, with the step the caller gives; unlike Unity, no FixedUpdate
        /// or LateUpdate message is ever called and time does not follow the clock.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            if (pending != null)
                Load();
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            for (bool again = true; again;)
            {
                again = false;
                foreach (var behaviour in Live().Where(b => b.live && !b.started))
                {
                    behaviour.started = again = true;
                    Call(behaviour, "Start");
                }
            }
            Resume(r => r.fixedStep);
            foreach (var behaviour in Live())
                if (behaviour.live && behaviour.started)
                    Call(behaviour, "Update");
            Resume(r => !r.fixedStep && r.frame < frame && time + 1e-4 >= r.until);
        }

        // WaitForFixedUpdate resumes after the physics step, which comes between Start and Update.
        static void Resume(Func<Routine, bool> due)
        {
            foreach (var routine in routines.Where(due).ToList())
                if (routines.Contains(routine))
                    Step(routine);
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.live).ToList();

        static void Load()
        {
            AsyncOperation operation = pending;
            pending = null;
            Unload(objects.Where(g => !g.kept).ToList());
            loading = true;
            try { scenes[operation.buildIndex](); }
            finally { loading = false; }
            activeScene = operation.buildIndex;
            operation.progress = 1f;
            operation.isDone = true;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList())
                Wake(g);
        }

        static void Unload(List<GameObject> gone)
        {
            var behaviours = gone.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => b.live))
            {
                behaviour.live = false;
                Call(behaviour, "OnDisable");
            }
            foreach (var behaviour in behaviours.Where(b => b.awoken))
                Call(behaviour, "OnDestroy");
            foreach (var g in gone)
            {
                Kill(g);
                objects.Remove(g);
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var component in g.components)
                component.destroyed = true;
        }

        internal static void Quit()
        {
            Unload(objects.ToList());
            PlayerPrefs.Save();
            quit = true;
        }

        internal static void Wake(GameObject g)
        {
            foreach (var component in g.components.ToList())
                Refresh(component);
            foreach (var child in g.transform.children.ToList())
                Wake(child.gameObject);
        }

        // Brings a component's messages up to date with its object's state: Awake once it is first
        // active, OnEnable and OnDisable as it goes live or not; an inactive object's coroutines end.
        internal static void Refresh(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || behaviour.destroyed)
                return;
            if (behaviour.gameObject.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool live = behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (live != behaviour.live)
            {
                behaviour.live = live;
                Call(behaviour, live ? "OnEnable" : "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
                routines.RemoveAll(r => r.owner == behaviour);
        }

        internal static void StartCoroutine(MonoBehaviour owner, string methodName)
        {
            var routine = new Routine { owner = owner, methodName = methodName, steps = (IEnumerator)Method(owner.GetType(), methodName).Invoke(owner, null) };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName) =>
            routines.RemoveAll(r => r.owner == owner && r.methodName == methodName);

        static void Step(Routine routine)
        {
            try
            {
                if (routine.owner.gameObject.activeInHierarchy && routine.steps.MoveNext())
                {
                    routine.frame = frame;
                    routine.fixedStep = routine.steps.Current is WaitForFixedUpdate;
                    // Any other yielded value, including a nested IEnumerator, a Coroutine or
                    // WaitForEndOfFrame, only puts the routine off to a later frame, whereas Unity
                    // waits for a nested coroutine to finish and resumes after WaitForEndOfFrame
                    // within the same frame.
                    routine.until = routine.steps.Current is WaitForSeconds wait ? time + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            routines.Remove(routine);
        }

        // Calls a script's message by name, as the engine does; an exception is logged and the frame goes on.
        internal static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            MethodInfo method = Method(behaviour.GetType(), name);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }
    }
}
