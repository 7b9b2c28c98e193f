// Stand-in for the Unity engine (UnityEngine): objects, components, the hierarchy and the
// messages. Not part of the game; it holds only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        [NonSerialized] private string ownName = "";
        public virtual string name { get => ownName; set => ownName = value; }

        public override string ToString() => $"{name} ({GetType().Name})";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// <summary>Removed at the end of the frame; the scripts destroy whole objects only.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Copies the whole tree, points references inside it at the copies, parents it and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(map);
            copy.name = source.name + "(Clone)";
            foreach (Object made in map.Values) Engine.Remap(made, map);
            copy.transform.Attach(parent);
            if (parent == null) Engine.roots.Add(copy);
            Engine.Sync(copy);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private Transform ownTransform;

        /// <summary>
        /// Unity adds a component of each listed type; this stub only checks the list for
        /// RectTransform to choose the transform and adds nothing else.
        /// </summary>
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform))) {
            Engine.roots.Add(this);
        }

        private GameObject(string name, bool rect) {
            this.name = name;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
        }

        public Transform transform => ownTransform;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            active = value;
            Engine.Sync(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children) {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { owner = this };
            components.Add(component);
            Engine.Sync(this);
            return component;
        }

        internal GameObject Copy(Dictionary<Object, Object> map) {
            var copy = new GameObject(name, transform is RectTransform) { active = active };
            map[this] = copy;
            var t = copy.transform;
            t.localPosition = transform.localPosition;
            t.localScale = transform.localScale;
            t.localEulerAngles = transform.localEulerAngles;
            map[transform] = t;
            foreach (Component c in components.Skip(1)) {
                var made = (Component)c.ShallowCopy();
                made.owner = copy;
                if (made is MonoBehaviour b) b.Reset();
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(map).transform.Attach(t);
            return copy;
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Coroutine {
        internal IEnumerator routine;
        internal float wait;
        internal int startFrame;
        internal string name;
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Component {
        [NonSerialized] internal bool awoken, enabledNow, started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        internal void Reset() {
            awoken = enabledNow = started = false;
            routines = new List<Coroutine>();
        }

        /// <summary>Runs to the first yield now; the rest follows the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { routine = routine, startFrame = Engine.frameCount };
            routines.Add(c);
            Engine.Advance(this, c);
            return c;
        }

        /// <summary>Starts this script's coroutine method of that name; StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName) {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var c = StartCoroutine((IEnumerator)method.Invoke(this, null));
            c.name = methodName;
            return c;
        }

        /// <summary>Stops only coroutines started by name.</summary>
        public void StopCoroutine(string methodName) => routines.RemoveAll(c => c.name == methodName);

        public void StopAllCoroutines() => routines.Clear();
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() {
            var so = new T();
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public class Transform : Component, IEnumerable {
        [NonSerialized] private Transform parentNow;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal Vector3 lossyScale => parentNow == null ? localScale : Vector3.Scale(parentNow.lossyScale, localScale);

        public Vector3 position {
            // Position is built from parent position and scale only; localEulerAngles are ignored
            // here, whereas Unity also applies parent rotation.
            get => parentNow == null ? localPosition : parentNow.position + Vector3.Scale(parentNow.lossyScale, localPosition);
            set {
                if (parentNow == null) { localPosition = value; return; }
                Vector3 s = parentNow.lossyScale, d = value - parentNow.position;
                localPosition = new Vector3(s.x == 0 ? localPosition.x : d.x / s.x, s.y == 0 ? localPosition.y : d.y / s.y, s.z == 0 ? localPosition.z : d.z / s.z);
            }
        }

        public Transform parent {
            get => parentNow;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            if (newParent == parentNow) return;
            Vector3 world = position;
            if (parentNow == null) Engine.roots.Remove(gameObject);
            Attach(newParent);
            if (newParent == null) Engine.roots.Add(gameObject);
            // Only world position is kept; local scale and angles stay unchanged, while Unity also
            // preserves world rotation and scale.
            if (worldPositionStays) position = world;
            Engine.Sync(gameObject);
        }

        /// <summary>Moves this under newParent, last among its children, waking nothing.</summary>
        internal void Attach(Transform newParent) {
            parentNow?.children.Remove(this);
            parentNow = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling() {
            var list = parentNow != null ? parentNow.children : null;
            // A root object is left where it is here, whereas Unity moves a root to the end of the
            // scene's root list.
            if (list == null) return;
            list.Remove(this);
            list.Add(this);
        }

        /// <summary>
        /// Moves along world axes; Unity's default Translate moves along the object's own rotated
        /// axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform {
    }
}
