// Stand-in for the game engine's scripting API (UnityEngine): objects, components and the
// transform hierarchy, with only the members that the game's scripts and the host call.
// It is not the engine; the host (example/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool gone { get { return destroyed; } }

        static bool alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.gone;
        }

        // As in the engine, a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            if (!alive(a) || !alive(b)) return alive(a) == alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return alive(o); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Unlike Unity, which destroys at the end of the frame and also accepts a lone component,
        /// this stub removes the object and its whole subtree at once, and a component argument
        /// fails the cast to GameObject.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            destroy(go);
        }

        static void destroy(GameObject go)
        {
            go.destroyed = true;
            GameObject.all.Remove(go);
            foreach (Transform child in go.transform) destroy(child.gameObject);
        }

        // Keeps the whole root of the object, or of the component's object, across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T found) return found;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // An object that becomes active for the first time is woken at once, as the engine does.
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.awake(this);
        }

        // Calls the named method, private ones too, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) received |= Engine.call(b, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches the bare name only; Unity's GameObject.Find also accepts a '/' path.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.Find(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return all.Find(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool gone { get { return gameObject.destroyed; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.startCoroutine(this, routine); }

        // Calls the named method on this script after the given seconds.
        public void Invoke(string methodName, float time) { StartCoroutine(invoke(methodName, time)); }

        IEnumerator invoke(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.call(this, methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    // Positions are translations only: a parent's scale and rotation do not carry to its children.
    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;

        public Transform parent { get { return parentTransform; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Searches direct children by name only; Unity's Transform.Find also follows a '/' path.
        /// </summary>
        public Transform Find(string n) { return children.Find(c => c.name == n); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
