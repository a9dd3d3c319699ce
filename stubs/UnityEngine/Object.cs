// Stand-in for the Unity engine: the object model. Object (name, Instantiate, Destroy,
// DontDestroyOnLoad), GameObject, Component, Behaviour, Transform and RectTransform (every game
// object's transform is a RectTransform, as in a UI scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is Unity's null check; Equals stays reference equality
    /// <summary>
    /// Imitates Unity's object model: == and bool treat a destroyed object, or a component without
    /// a game object, as null; Instantiate clones a game object tree by reflection and points
    /// references inside it at the clone's own parts; and each Transform keeps parent and child
    /// lists next to the host's root list, with SetParent and SetActive passing activation changes
    /// to EngineHost.
    /// </summary>
    public class Object
#pragma warning restore CS0660, CS0661
    {
        internal bool destroyed;

        // As in Unity, a destroyed object, or a component made with new rather than AddComponent,
        // compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            return ReferenceEquals(x, y) || (IsNull(x) && IsNull(y));
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed || (o is Component c && ReferenceEquals(c.gameObject, null));
        }

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate<GameObject>(original);
        }

        /// <summary>
        /// Clones the object's game object with its children and components (new instances, fields copied
        /// member-wise, references into the cloned hierarchy pointed at the clone's own parts), puts the
        /// clone at the scene's root and wakes it if it is active.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only game objects and components can be cloned here, so any other Object, such as a
            // Sprite, throws this error, whereas Unity clones it.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            EngineHost.roots.Add(clone);
            EngineHost.Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelf = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every non-readonly instance field is copied, whether serialized or not, and a value
            // that is not an Object, an array or a List<T> is shared with the original rather than
            // copied; Unity copies only serialized fields and clones nested serializable classes
            // by value.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a && a.Rank == 1)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineHost.DestroyLater(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                EngineHost.Print("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroy = true;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool dontDestroy;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene) EngineHost.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A prefab (asset) or a part of one: out of the scene, never awoken.</summary>
        internal bool IsAsset
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return t.gameObject.asset;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before == activeInHierarchy) return;
            if (value) EngineHost.Activate(this);
            else EngineHost.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineHost.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        /// <summary>Turning a woken behaviour on or off on an active object calls OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!(this is MonoBehaviour mb)) return;
                if (value) EngineHost.Wake(mb);
                else EngineHost.Disable(mb);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        Transform parentT;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, whereas
            // Unity throws a UnityException.
            return children[index];
        }

        /// <summary>Moves the object under p (null: the scene's root); activation follows the new parent.</summary>
        public void SetParent(Transform p)
        {
            // The local position is kept as it is, so the world position can change; Unity's
            // SetParent and its parent setter keep the world position by default.
            GameObject go = gameObject;
            bool before = go.activeInHierarchy && !go.IsAsset;
            Detach();
            if (p == null) EngineHost.roots.Add(go);
            else Attach(p);
            bool after = go.activeInHierarchy && !go.IsAsset;
            if (before == after) return;
            if (after) EngineHost.Activate(go);
            else EngineHost.Deactivate(go);
        }

        internal void Attach(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parent != null) parent.children.Remove(this);
            else EngineHost.roots.Remove(gameObject);
            parentT = null;
        }
    }

    public class RectTransform : Transform
    {
    }
}
