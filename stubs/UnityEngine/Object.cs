// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, written for this project so its scripts run without the Unity engine. Engine.Frame
// (Engine.cs) plays the engine's frame loop over these objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        [NonSerialized] internal bool destroyed;

        /// <summary>A destroyed object counts as null, as in Unity.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Destroy goes through this, so destroying a component here removes its whole object at
        /// the end of the frame. Unity's Destroy on a component removes only that component.
        /// </summary>
        static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        /// <summary>Removed at the end of the frame.</summary>
        public static void Destroy(Object o) => Engine.pendingDestroy.Add(Owner(o));

        public static void DontDestroyOnLoad(Object o) => Owner(o).transform.Root().gameObject.kept = true;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && c).ToArray<Object>();

        /// <summary>
        /// Clones the whole hierarchy with its components' public fields (and the stand-in's own state);
        /// references into the cloned hierarchy, in fields or lists, point at the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var sources = original.transform.All().Select(t => t.gameObject).ToList();
            foreach (GameObject g in sources)
            {
                map[g] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (Component c in g.components)
                {
                    map[c] = Activator.CreateInstance(c.GetType(), true);
                }
            }
            foreach (KeyValuePair<object, object> pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            var clone = (GameObject)map[original];
            clone.name = original.name + "(Clone)";
            clone.transform.parentT = null;
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (GameObject g in sources)
            {
                Engine.objects.Add((GameObject)map[g]);
            }
            clone.Wake();
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unlike Unity, private script fields are not copied even when marked
                    // SerializeField, so the clone keeps its constructor values. Instances of
                    // Serializable classes, in fields or lists, stay shared with the original,
                    // whereas Unity copies them.
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Namespace == "UnityEngine"))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object clone))
            {
                return clone;
            }
            if (value is IList list && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        internal bool active = true;
        [NonSerialized] internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Unlike Unity, this sends neither OnEnable nor OnDisable; turning an object on only
            // wakes behaviours not yet awoken.
            active = value;
            Wake();
        }

        /// <summary>Awake runs once for each behaviour, when its object is first active.</summary>
        internal void Wake()
        {
            foreach (Transform t in transform.All().ToList())
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Engine.Call(b, "Awake");
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() =>
            transform.All().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary>Calls the named method on every script of this object, with the value when it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently here, while Unity's SendMessage logs
            // an error by default when nothing receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
        internal bool live => this && enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] List<(string method, float due, float rate)> invokes = new List<(string, float, float)>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        /// <summary>On scaled time; a rate of 0 calls once.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add((methodName, Time.time + time, repeatRate));

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        /// <summary>Calls what is due, catching up on repeats shorter than the frame.</summary>
        internal void RunInvokes()
        {
            while (this)
            {
                int next = -1;
                for (int i = 0; i < invokes.Count; i++)
                {
                    if (invokes[i].due <= Time.time && (next < 0 || invokes[i].due < invokes[next].due))
                    {
                        next = i;
                    }
                }
                if (next < 0)
                {
                    return;
                }
                var call = invokes[next];
                if (call.rate > 0)
                {
                    invokes[next] = (call.method, call.due + call.rate, call.rate);
                }
                else
                {
                    invokes.RemoveAt(next);
                }
                Engine.Call(this, call.method);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Kept per transform and not combined with the parent's rotation, unlike Unity's world
        /// rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentT;
            set
            {
                // The local position is kept, so the world position moves with the new parent;
                // Unity's parent setter keeps the world position instead.
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>World position: the parent's position plus the local one scaled by the parent.</summary>
        public Vector3 position
        {
            // The parent's rotation is ignored here, unlike Unity.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;

        internal Transform Root() => parent == null ? this : parent.Root();

        internal IEnumerable<Transform> All() => new[] { this }.Concat(children.ToList().SelectMany(c => c.All()));
    }
}
