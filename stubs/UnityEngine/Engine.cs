// A stand-in for Unity's engine, written from the scripts' calls: the frame loop with its messages, coroutines and
// scene loads, and the few calls a host makes to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The build list of scenes, as the build settings give it: each name with the host's builder.
        /// </summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        public static bool HasQuit { get; internal set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> live = new List<Component>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene activeScene;
        internal static int pendingScene = -1;
        private static double time;
        private static int frame;
        private static string lastReport;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        /// <summary>
        /// Every object in the loaded scenes, in order of creation.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        /// <summary>
        /// A game object in no scene, to be copied by Instantiate.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>
        /// Holds these keys, and only these, from the next frame on.
        /// </summary>
        public static void Hold(params string[] keys)
        {
            Input.down = new HashSet<string>(keys.Except(Input.held));
            Input.held = new HashSet<string>(keys);
        }

        public static void Reset()
        {
            objects.Clear();
            live.Clear();
            routines.Clear();
            Scenes.Clear();
            activeScene = default;
            pendingScene = -1;
            time = 0;
            frame = 0;
            Time.timeScale = 1f;
            Hold();
            HasQuit = false;
        }

        /// <summary>
        /// One frame of 1/60 s: a pending scene load, Start, trigger contacts, Update, then the coroutines.
        /// </summary>
        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                foreach (GameObject gameObject in objects.ToArray())
                {
                    if (gameObject.transform.parent == null && !gameObject.kept)
                    {
                        Remove(gameObject);
                    }
                }
                activeScene = new Scene(Scenes[pendingScene].name, pendingScene);
                pendingScene = -1;
                Scenes[activeScene.buildIndex].build();
            }
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Collider2D[] colliders = Colliders().ToArray();
            foreach (Collider2D collider in colliders)
            {
                foreach (MonoBehaviour behaviour in collider.gameObject.components.OfType<MonoBehaviour>().Where(b => Find(b.GetType(), "OnTriggerStay2D") != null))
                {
                    foreach (Collider2D other in colliders.Where(o => o.gameObject != collider.gameObject && collider.Touches(o)))
                    {
                        Send(behaviour, "OnTriggerStay2D", other);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time >= routine.until - 1e-6)
                {
                    Step(routine);
                }
            }
            Input.down.Clear();
        }

        internal static IEnumerable<Collider2D> Colliders()
        {
            return live.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviour.started = false;
            }
            live.Add(component);
        }

        internal static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
                live.Remove(component);
            }
        }

        /// <summary>
        /// Runs an IEnumerator at once up to its first yield, and a void method once.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, string name)
        {
            if (Send(owner, name) is IEnumerator body)
            {
                Routine routine = new Routine { owner = owner, body = body };
                routines.Add(routine);
                Step(routine);
            }
        }

        private static void Step(Routine routine)
        {
            try
            {
                if (routine.body.MoveNext())
                {
                    WaitForSeconds wait = routine.body.Current as WaitForSeconds;
                    routine.until = time + (wait == null ? 0 : wait.seconds);
                    routine.frame = frame;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
            }
            routines.Remove(routine);
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// A message method by name, of any access, on the class or its base classes, the most derived first.
        /// </summary>
        private static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type owner = type; method == null && owner != null; owner = owner.BaseType)
                {
                    method = owner.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        private static object Send(MonoBehaviour target, string name, params object[] arguments)
        {
            try
            {
                return Find(target.GetType(), name)?.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// A script's exception is written as a line, once while it repeats, and the frame goes on.
        /// </summary>
        private static void Report(Exception e)
        {
            string line = e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim();
            if (line != lastReport)
            {
                Console.Error.WriteLine(line);
            }
            lastReport = line;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> down = new HashSet<string>();

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        /// <summary>
        /// -1, 0 or 1 from the arrow keys held.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            string[] keys = axisName == "Horizontal" ? new[] { "left", "right" } : new[] { "down", "up" };
            return (held.Contains(keys[1]) ? 1f : 0f) - (held.Contains(keys[0]) ? 1f : 0f);
        }

        /// <summary>
        /// True only on the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return down.Contains(name);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Ends the run for the host.
        /// </summary>
        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
