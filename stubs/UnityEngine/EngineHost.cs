// Stand-in for the Unity engine: the player loop, and the host API that the Player and the tests use.
// Host API: EngineHost.Start(scene or class name), CreateRoot(class name), LoadScene(name), Frame(),
// Run(seconds), Mouse(x, y, down), Key(key, down), Find(path), Roots, PersistentDataPath, DataPath,
// Output (where Debug writes), FrameTime, QuitRequested, Quit(), Reset().
// Each frame, as Unity does: Start (before a script's first Update), FixedUpdate, Update, invokes,
// coroutines, LateUpdate, end-of-frame coroutines, then destroys and a pending scene load.
// Messages are found by reflection (private ones too); an exception in one is logged and the frame goes on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static string pendingScene;
        static string persistentDataPath, dataPath;
        static TextWriter output = Console.Out;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at, repeat;
        }

        /// <summary>Seconds of game time per frame (Time.deltaTime at timeScale 1).</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Set by Application.Quit; the host's loop ends and calls Quit().</summary>
        public static bool QuitRequested;

        /// <summary>Where Debug.Log writes (standard output by default).</summary>
        public static TextWriter Output
        {
            get { return output; }
            set { output = TextWriter.Synchronized(value); }
        }

        /// <summary>Application.persistentDataPath: a per-user folder unless the host sets it (tests: a temp folder).</summary>
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                    PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BuYu");
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                Directory.CreateDirectory(value);
                PlayerPrefs.Reload();
            }
        }

        /// <summary>Application.dataPath: the repo's Assets folder (beside BuYu.sln above the program) unless set.</summary>
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string dir = AppContext.BaseDirectory;
                    while (dir != null && !File.Exists(Path.Combine(dir, "BuYu.sln")))
                        dir = Path.GetDirectoryName(dir);
                    dataPath = Path.Combine(dir ?? Directory.GetCurrentDirectory(), "Assets");
                }
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>The scene's root objects.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Starts the game: a scene name (Assets/Scenes/NAME.view) or a MonoBehaviour class name.</summary>
        public static void Start(string start)
        {
            if (File.Exists(Views.ScenePath(start)) || FindType(start) == null)
                LoadScene(start);
            else
                CreateRoot(start);
        }

        /// <summary>A new root object named after the class, holding that MonoBehaviour.</summary>
        public static GameObject CreateRoot(string className)
        {
            Type t = FindType(className);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
                throw new ArgumentException("No component class named " + className);
            GameObject go = new GameObject(t.Name);
            go.AddComponent(t);
            return go;
        }

        /// <summary>Ends every object not kept by DontDestroyOnLoad and builds the scene from its file.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject r in roots.ToArray())
                if (!r.kept)
                    DestroyNow(r);
            Application.level = name;
            Views.BuildScene(name);
        }

        /// <summary>The object at PATH: its first part a root object's name, each next part a child's name.
        /// Nothing is made on the way, even under blank objects.</summary>
        public static Transform Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject r in roots.ToArray())
                if (r.name == parts[0])
                {
                    Transform t = r.transform;
                    for (int i = 1; i < parts.Length && t != null; i++)
                        t = t.children.FirstOrDefault(c => c.go.name == parts[i] && !c.go.destroyed);
                    if (t != null)
                        return t;
                }
            return null;
        }

        /// <summary>Feeds the mouse (and the one touch it stands for): position, and a press or release (null: a move).</summary>
        public static void Mouse(float x, float y, bool? down) { Input.Feed(new Vector3(x, y, 0), down, null); }

        public static void Key(KeyCode key, bool down) { Input.Feed(null, down, key); }

        /// <summary>Runs frames for that many seconds of game time (at least one frame), calling afterFrame
        /// after each (the Player paces them in real time).</summary>
        public static void Run(float seconds, Action afterFrame = null)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                Frame();
                afterFrame?.Invoke();
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.NextFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.running && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (Invoke(mb, "Start", null) is System.Collections.IEnumerator e && mb.running)
                        mb.StartCoroutine(e);
                }
            Send("FixedUpdate");
            Send("Update");
            RunInvokes();
            RunCoroutines(false);
            Send("LateUpdate");
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null)
                LoadScene(pendingScene);
        }

        /// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as Unity does when the player quits.</summary>
        public static void Quit()
        {
            Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object, coroutine, loaded asset, input, time and PlayerPrefs (reread from
        /// PersistentDataPath), for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject r in roots)
                foreach (Component c in r.GetComponentsInChildren<Component>(true))
                    c.destroyed = c.go.destroyed = true;
            foreach (MonoBehaviour mb in behaviours)
                mb.destroyed = true;
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            QuitRequested = false;
            Application.level = "";
            Views.cache.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>A component class by full or short name, searching every loaded assembly (and then the program's others).</summary>
        public static Type FindType(string name)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out Type t))
                    return t;
                for (int pass = 0; pass < 2 && t == null; pass++)
                {
                    if (pass == 1)
                        LoadProgramAssemblies();
                    t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf)
                        .FirstOrDefault(x => (x.FullName == name || x.Name == name) && typeof(Object).IsAssignableFrom(x));
                }
                return types[name] = t;
            }
        }

        static IEnumerable<Type> TypesOf(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(x => x != null);
            }
        }

        /// <summary>Loads the program's own assemblies not loaded yet (the game's is not until one of its types is used).</summary>
        static void LoadProgramAssemblies()
        {
            HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(dll);
                    if (loaded.Add(name.Name))
                        Assembly.Load(name);
                }
                catch (Exception)
                {
                    // not a .NET assembly, or one that cannot load here: it holds no component class
                }
            }
        }

        /// <summary>Whether the object stands for a prefab whose art is not written (see the top of Object.cs).</summary>
        public static bool IsBlank(GameObject go) { return go != null && go.blank; }

        /// <summary>The class a blank object adds when asked for a component of that type (null: none).</summary>
        internal static Type Concrete(Type t)
        {
            if (t == typeof(Renderer))
                return typeof(MeshRenderer);
            if (t == typeof(Collider))
                return typeof(BoxCollider);
            // Only engine and plug-in components: the game's own scripts on a prefab are named in its view.
            bool plain = t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
            bool art = t.Assembly == typeof(Component).Assembly || t.Assembly.GetName().Name == "Plugins";
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !plain && art ? t : null;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
        }

        /// <summary>Brings each script of the object (and its children) in line with its state: Awake when first
        /// active in the scene, OnEnable/OnDisable when it starts or stops running. Inactive objects lose their coroutines.</summary>
        internal static void Refresh(GameObject go, bool children = true)
        {
            if (go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                    continue;
                bool active = go.activeInHierarchy && go.live;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Invoke(mb, "Awake", null);
                    active = go.activeInHierarchy && go.live;
                }
                bool run = active && mb.enabled && !mb.destroyed;
                if (run && !mb.running)
                {
                    mb.running = true;
                    Invoke(mb, "OnEnable", null);
                }
                else if (!run && mb.running)
                {
                    mb.running = false;
                    Invoke(mb, "OnDisable", null);
                }
                if (!go.activeInHierarchy)
                    StopCoroutines(mb, x => true);
            }
            if (children)
                foreach (Transform t in go.transform.children.ToArray())
                    Refresh(t.go);
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.running && mb.started && !mb.destroyed)
                    Invoke(mb, message, null);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                for (int n = 0; n < 100 && i.at <= Time.time + 1e-4f && invokes.Contains(i); n++)
                {
                    if (Object.Dead(i.owner))
                    {
                        invokes.Remove(i);
                        break;
                    }
                    if (i.repeat > 0)
                        i.at += i.repeat;
                    else
                        invokes.Remove(i);
                    Invoke(i.owner, i.method, null);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (Object.Dead(c.owner))
                    c.done = true;
                if (!c.done && c.Ready(endOfFrame))
                    c.Step();
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == mb && which(c))
                    c.done = true;
        }

        /// <summary>Calls the named method (no parameter, or one taking value); false when there is none.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            if (Method(mb.GetType(), name, value != null) == null)
                return false;
            Invoke(mb, name, value);
            return true;
        }

        /// <summary>Calls the named method if it exists and returns its result; an exception is logged.</summary>
        internal static object Invoke(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Method(mb.GetType(), name, value != null);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>The method of that name with no parameter or one (the one-parameter form first when a value is given).</summary>
        static MethodInfo Method(Type type, string name, bool withValue)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, withValue), out MethodInfo m))
                    return m;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
                return methods[(type, name, withValue)] = m;
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj))
                return;
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform))
                        DestroyNow(c);
                foreach (Transform t in go.transform.children.ToArray())
                    DestroyNow(t.go);
                go.transform.destroyed = true;
                if (go.transform.parentT is null)
                    roots.Remove(go);
                else
                    go.transform.parentT.children.Remove(go.transform);
            }
            else if (obj is Transform tr)
            {
                DestroyNow(tr.go);
                return;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.running)
                    {
                        mb.running = false;
                        Invoke(mb, "OnDisable", null);
                    }
                    if (mb.awoken)
                        Invoke(mb, "OnDestroy", null);
                    behaviours.Remove(mb);
                    invokes.RemoveAll(i => i.owner == mb);
                    StopCoroutines(mb, x => true);
                }
                if (!c.go.destroyed)
                    c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }
}
