// Stand-in for the Unity engine (UnityEngine): objects, components and the behaviour lifecycle, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name { get; set; }
    }

    public class SerializeField : Attribute { }

    public class GameObject : Object {
        internal readonly List<Component> _components = new List<Component>();
        bool _active = true;

        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = new Transform { _gameObject = this };
            _components.Add(transform);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (_active == value) return;
            _active = value;
            if (!value) Host.StopRoutines(this);
            else if (activeInHierarchy) Host.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component c = (Component)Activator.CreateInstance(type);
            c._gameObject = this;
            _components.Add(c);
            if (Host._playing && activeInHierarchy) Host.AwakeBehaviour(c as MonoBehaviour);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in _components) if (c is T t) return t;
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) {
            // A missing receiver is skipped silently here, where Unity's default logs an error.
            foreach (Component c in _components.ToArray()) {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Host.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                object ret = Host.Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (ret is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
            }
        }

        // "a/b/c": a root object, then children by name; only active objects, as in Unity
        public static GameObject Find(string path) {
            // A name with no slash matches only root objects here, whereas Unity's Find looks
            // through every active object for that name.
            string[] parts = path.Trim('/').Split('/', 2);
            foreach (GameObject root in Host._roots) {
                if (root.name != parts[0] || !root.activeSelf) continue;
                if (parts.Length == 1) return root;
                Transform t = root.transform.FindChild(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object {
        internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public new string name { get => _gameObject.name; set => _gameObject.name = value; }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain flag here: changing it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Coroutine {
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal IEnumerator _root;
        internal object _wait;
        internal int _frame;
        internal bool _done;
    }

    public class MonoBehaviour : Behaviour {
        internal bool _awoken, _started;
        internal readonly List<Coroutine> _routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine { _root = routine, _frame = Host._frameCount };
            c._stack.Push(routine);
            _routines.Add(c);
            Host.Step(c);
            if (c._done) _routines.Remove(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) {
            return StartCoroutine((IEnumerator)Host.Invoke(Host.FindMethod(GetType(), methodName), this, null));
        }

        public void StopCoroutine(IEnumerator routine) {
            _routines.RemoveAll(c => c._root == routine);
        }
    }

    public class Transform : Component {
        Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position {
            // World position here only sums the parents' offsets, ignoring the rotation and scale
            // that Unity applies.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // keeps the world position, as Unity's parent setter does
        public Transform parent {
            get => _parent;
            set {
                Vector3 world = position;
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                position = world;
            }
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public Transform FindChild(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t._children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }
}
