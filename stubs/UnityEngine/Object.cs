// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour).
// A destroyed Object compares equal to null, as in Unity. Objects loaded as assets (Resources, bundles)
// are outside the scene: their scripts get no messages until Instantiate makes a live copy.
// A "blank" object stands for a prefab whose art is not written: Transform.Find makes its missing
// children and GetComponent adds the asked component, as if the prefab held them (unless its view
// lists all its components or children, see `=` and `/` in Assets.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = System.Threading.Interlocked.Increment(ref lastId);
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return id; }

        internal static bool Dead(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Destroys at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (!Dead(obj))
                EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!Dead(obj))
                EngineHost.DestroyNow(obj);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so the call is the same as DestroyImmediate(obj);
        /// Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (!Dead(go))
                go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object original) { return Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Dead(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original is Material m ? new Material(m) : (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = Cloner.Copy(srcGo);
            Transform clone = (Transform)map[srcGo.transform];
            if (position.HasValue)
            {
                clone.localPosition = position.Value;
                clone.localRotation = rotation.Value;
            }
            EngineHost.Refresh(clone.go);
            return map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool blank;   // stands for a prefab whose art is not written (see the top of this file)
        internal bool componentsListed;   // its view lists all its components: GetComponent adds none
        internal bool childrenListed;   // its view lists all its children: Transform.Find makes none
        internal bool asset;   // a loaded asset root, outside the scene
        internal bool kept;    // DontDestroyOnLoad
        /// <summary>
        /// A plain field here that takes any value; Unity's layer setter rejects a layer outside 0
        /// to 31 with an error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, even a tag that is not defined; Unity throws when a tag
        /// that is not defined is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            EngineHost.roots.Add(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types)
                AddComponent(t);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { Transform p = transform.parentT; return activeSelfFlag && (p is null || p.go.activeInHierarchy); }
        }

        /// <summary>In the scene: not destroyed and not part of a loaded asset.</summary>
        internal bool live
        {
            get { return !destroyed && !transform.root.go.asset; }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
                return;
            activeSelfFlag = value;
            EngineHost.Refresh(this);
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.children.ToArray())
                t.go.SetActiveRecursively(state);
            SetActive(state);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            EngineHost.Register(c);
            EngineHost.Refresh(this, false);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            if (!blank || componentsListed)
                return null;
            Type make = EngineHost.Concrete(type);
            return make == null ? null : AddComponent(make);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(string type)
        {
            Type t = EngineHost.FindType(type);
            return t == null ? null : GetComponent(t);
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.go, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
                if (t.go.activeInHierarchy)
                    foreach (T c in t.go.components.OfType<T>())
                        return c;
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                received |= EngineHost.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The active object of that name (or path "Root/Child"), searching the scene.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject r in EngineHost.roots.ToArray())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        Transform t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy)
                            return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject r in EngineHost.roots.ToArray())
            {
                GameObject hit = FindIn(r, name);
                if (hit != null)
                    return hit;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeSelfFlag || go.destroyed)
                return null;
            if (go.name == name)
                return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject hit = FindIn(child.go, name);
                if (hit != null)
                    return hit;
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.transform; } }
        public override string name { get { return go?.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (go != null)
                    EngineHost.Refresh(go, false);
            }
        }
    }

    /// <summary>Copies a hierarchy for Instantiate: the objects, then each component's serialized fields, with
    /// references to objects inside the copied hierarchy pointed at their copies. Serialized, as in Unity: public
    /// or [SerializeField] fields, not [NonSerialized] nor readonly, of a type Unity saves (not a delegate, nor a
    /// collection other than an array or List); the engine's own components copy all their such fields.</summary>
    static class Cloner
    {
        static readonly System.Reflection.MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>Copies the hierarchy; the result maps each original object and component to its copy.</summary>
        internal static Dictionary<Object, Object> Copy(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            CopyTree(src, null, map).name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map.ToArray())
                if (kv.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)kv.Value, map);
            return map;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.blank = src.blank;
            go.componentsListed = src.componentsListed;
            go.childrenListed = src.childrenListed;
            go.layer = src.layer;
            go.tag = src.tag;
            Transform st = src.transform, t = go.transform;
            if (parent != null)
            {
                EngineHost.roots.Remove(go);
                t.parentT = parent;
                parent.children.Add(t);
            }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[src] = go;
            map[st] = t;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = go;
                    go.components.Add(copy);
                    EngineHost.Register(copy);
                    map[c] = copy;
                }
            foreach (Transform child in st.children)
                if (!child.go.destroyed)
                    CopyTree(child.go, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    bool serialized = engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Saved(f.FieldType);
                    if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Saved(Type t)
        {
            if (t.IsArray)
                return Saved(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Saved(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(t);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : v;
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is System.Collections.IList list)
            {
                System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    copy.Add(Remap(e, map));
                return copy;
            }
            // A saved class is copied by value, one level deep.
            return v != null && v.GetType().IsClass && !(v is string) ? MemberwiseCopy.Invoke(v, null) : v;
        }
    }
}
