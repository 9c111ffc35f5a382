// Stand-in for the Unity engine (not available here): the host side. It keeps the scene, sends the
// MonoBehaviour messages by reflection, runs coroutines and frames of 0.02 s, and lets the host program
// build prefabs, press the screen and read the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double scaledAt, realAt;
        internal bool done;
    }

    public static class Host
    {
        public const float FrameTime = 0.02f;
        /// <summary>What Debug.Log and the stand-ins wrote since the host last cleared it.</summary>
        public static readonly List<string> log = new List<string>();
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<KeyValuePair<Object, double>> laterDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;
        internal static double scaledTime, realTime;

        /// <summary>An empty world: no objects, time at zero, a fresh sign-in service.</summary>
        public static void Reset(string persistentDataPath)
        {
            objects = new List<GameObject>();
            routines = new List<Coroutine>();
            laterDestroys = new List<KeyValuePair<Object, double>>();
            log.Clear();
            frameCount = 0;
            scaledTime = realTime = 0;
            Time.timeScale = 1f;
            Input.Reset();
            Physics.Reset();
            RenderSettings.skybox = null;
            Social.localUser = new LocalUser();
            Application.persistentDataPath = persistentDataPath;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>An object outside the scene: never updated or found, only cloned.</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, true);
        }

        public static void RunSeconds(float seconds)
        {
            Run((int)Math.Round(seconds / FrameTime));
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>A touch pressed at one point and released, a frame later, at another (the same for a tap).</summary>
        public static void Swipe(Vector3 from, Vector3 to)
        {
            Input.Press(from, to);
        }

        static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            scaledTime += Time.deltaTime;
            realTime += FrameTime;
            Input.NextFrame();

            var behaviours = Scene().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in behaviours.Where(b => !b.started))
            {
                if (!Running(mb)) continue;
                mb.started = true;
                Send(mb, "Start");
            }

            if (Time.timeScale > 0f)
            {
                // FixedUpdate and the physics step run exactly once per frame while time runs.
                // Unity runs them as often as scaled time calls for, for example every other frame
                // at a time scale of 0.5.
                Each(behaviours, "FixedUpdate");
                Physics.Step();
            }
            Each(behaviours, "Update");

            foreach (var c in routines.ToList())
            {
                if (!c.done && frameCount >= c.frame && scaledTime >= c.scaledAt - 1e-6 && realTime >= c.realAt - 1e-6) Step(c);
            }
            routines.RemoveAll(c => c.done);

            Each(behaviours, "LateUpdate");

            foreach (var d in laterDestroys.Where(d => scaledTime >= d.Value - 1e-6).ToList())
            {
                laterDestroys.Remove(d);
                Destroy(d.Key);
            }
        }

        static bool Running(MonoBehaviour mb)
        {
            return mb && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var mb in behaviours)
            {
                if (mb.started && Running(mb)) Send(mb, message);
            }
        }

        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(go => go.activeInHierarchy);
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                methods[(type, message)] = method;
            }
            if (method == null) return;

            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the game goes on.
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Awake (once) and OnEnable, or OnDisable, which also stops the behaviour's coroutines.</summary>
        internal static void Activate(MonoBehaviour mb, bool on)
        {
            if (on)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (mb && mb.enabled) Send(mb, "OnEnable");
                return;
            }

            routines.ForEach(c => c.done |= c.owner == mb);
            if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
        }

        /// <summary>Tells an object and its active children that they became active or inactive.</summary>
        internal static void Propagate(GameObject go, bool on)
        {
            if (go.prefab) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Activate(mb, on);
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) Propagate(child.gameObject, on);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.gameObject.name + " is inactive");
                return c;
            }
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.owner && c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }

            // Every yield waits at least until the next frame. A WaitForEndOfFrame therefore
            // resumes a frame later, not at the end of the same frame as in Unity, and a yielded
            // Coroutine is not waited for, unlike in Unity.
            c.frame = frameCount + 1;
            if (c.routine.Current is WaitForSeconds w) c.scaledAt = scaledTime + w.seconds;
            if (c.routine.Current is WaitForSecondsRealtime r) c.realAt = realTime + r.seconds;
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var clone = CloneTree(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            if (clone.activeSelf) Propagate(clone, true);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            go.transform.localScale = source.transform.localScale;
            go.transform.localPosition = source.transform.localPosition;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }

            foreach (var component in source.components)
            {
                // All instance fields are copied, arrays one level deep. Other references, lists
                // included, stay shared with the source, and references into the prefab keep
                // pointing at it. Unity copies serialized lists and remaps references within the
                // cloned hierarchy.
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = go;
                for (var t = component.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var value = f.GetValue(component);
                        f.SetValue(copy, value is Array a ? a.Clone() : value);
                    }
                }
                go.components.Add(copy);
            }

            foreach (var child in source.transform.children) CloneTree(child.gameObject, go.transform);
            return go;
        }

        /// <summary>
        /// Destruction takes effect at once and no OnDestroy is sent. Unity delays destruction to
        /// the end of the frame and sends OnDestroy.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Activate(mb, false);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }

            var go = (GameObject)o;
            if (go.activeInHierarchy) Propagate(go, false);
            go.transform.parent?.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void DestroyLater(Object o, float t)
        {
            laterDestroys.Add(new KeyValuePair<Object, double>(o, scaledTime + t));
        }
    }
}
