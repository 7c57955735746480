// Stand-in for the Unity engine's player loop: the host (example or test) loads a scene and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static bool _playing;
        internal static int _frameCount;
        internal static bool _quit;

        public static bool quitRequested => _quit;

        // the scene's root objects, with their serialized fields set: Awake, as Unity loads a scene
        public static void Load(params GameObject[] roots) {
            Unload();
            _roots.AddRange(roots);
            _playing = true;
            foreach (GameObject root in roots) AwakeTree(root);
        }

        public static void Unload() {
            foreach (GameObject root in _roots) {
                foreach (MonoBehaviour b in Behaviours(root, false)) {
                    if (b._awoken) Call(b, "OnDestroy");
                }
            }
            _roots.Clear();
            _playing = false;
            _quit = false;
            Time.Reset();
            Input.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Time.Reset sets time back to 0 and timeScale to 1 on every Load, unlike Unity, where
            // Time.time and timeScale carry over scene loads.
            AdColony.Ads.Reset();
        }

        public static void Frame(float dt = 1f / 30f) {
            _frameCount++;
            Time.Advance(dt);
            List<MonoBehaviour> all = ActiveBehaviours();
            foreach (MonoBehaviour b in all) {
                if (!b._awoken && b.gameObject.activeInHierarchy) AwakeBehaviour(b);
                if (b.enabled && !b._started && b.gameObject.activeInHierarchy) {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all) {
                if (b._started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (MonoBehaviour b in ActiveBehaviours()) {
                foreach (Coroutine c in b._routines.ToArray()) {
                    if (c._frame < _frameCount) Step(c);
                }
                b._routines.RemoveAll(c => c._done);
            }
            Input.Clear();
        }

        public static void Run(float seconds, float dt = 1f / 30f) {
            for (float t = 0f; t < seconds && !_quit; t += dt) Frame(dt);
        }

        public static void PressKey(KeyCode key) {
            Input._key = key;
        }

        // a tap at world x,y: the input holds its screen pixels, through the main camera
        public static void Touch(float x, float y) {
            Input._mouseDown = true;
            Camera camera = Camera.main;
            Input.mousePosition = camera == null ? new Vector3(x, y, 0f) : camera.WorldToScreenPoint(new Vector3(x, y, 0f));
        }

        // every enabled component of type T in the active scene, in hierarchy order
        public static List<T> Active<T>() {
            List<T> found = new List<T>();
            foreach (GameObject root in _roots) {
                foreach (Component c in Components(root, true)) {
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
                }
            }
            return found;
        }

        internal static void AwakeTree(GameObject go) {
            if (!_playing || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in Behaviours(go, true)) {
                if (!b._awoken) AwakeBehaviour(b);
            }
        }

        internal static void AwakeBehaviour(MonoBehaviour b) {
            if (b == null || b._awoken) return;
            b._awoken = true;
            Call(b, "Awake");
        }

        internal static void StopRoutines(GameObject go) {
            foreach (MonoBehaviour b in Behaviours(go, false)) b._routines.Clear();
        }

        internal static void Step(Coroutine c) {
            c._frame = _frameCount;
            if (c._wait is float until && Time.time < until) return;
            c._wait = null;
            while (c._stack.Count > 0) {
                IEnumerator top = c._stack.Peek();
                if (!top.MoveNext()) {
                    c._stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) {
                    c._stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w) c._wait = Time.time + w._seconds;
                // Any yielded object other than an IEnumerator or WaitForSeconds,
                // WaitForEndOfFrame included, resumes on the next frame, unlike Unity, which
                // resumes WaitForEndOfFrame at the end of the same frame.
                return;
            }
            c._done = true;
        }

        internal static MethodInfo FindMethod(Type type, string name) {
            for (Type t = type; t != null; t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length <= 1) return m;
                }
            }
            return null;
        }

        static void Call(MonoBehaviour b, string name) {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            Invoke(m, b, null);
        }

        internal static object Invoke(MethodInfo m, object target, object[] args) {
            try {
                return m.Invoke(target, args);
            } catch (TargetInvocationException e) {
                // An exception from Awake, Start or Update leaves Frame and skips the remaining
                // behaviours, unlike Unity, which logs it and goes on.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        static List<MonoBehaviour> ActiveBehaviours() {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject root in _roots.ToArray()) list.AddRange(Behaviours(root, true));
            return list;
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject go, bool activeOnly) {
            foreach (Component c in Components(go, activeOnly)) {
                if (c is MonoBehaviour b) yield return b;
            }
        }

        static List<Component> Components(GameObject go, bool activeOnly) {
            List<Component> list = new List<Component>();
            if (activeOnly && !go.activeInHierarchy) return list;
            list.AddRange(go._components);
            foreach (Transform child in go.transform._children.ToArray()) list.AddRange(Components(child.gameObject, activeOnly));
            return list;
        }
    }

    public class WaitForEndOfFrame { }

    public class WaitForSeconds {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) {
            _seconds = seconds;
        }
    }

    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt) {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset() {
            time = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
