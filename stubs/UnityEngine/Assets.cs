// Stand-in for the Unity engine: loading assets and scenes (Resources, AssetBundle, TextAsset, WWW).
//
// An asset at PATH (Assets/Resources/<path> for Resources; for a bundle file, in the folder beside it named
// after it, see AssetBundle) is read from:
//   PATH.view        a view: the prefab's object tree (format below), built as a blank GameObject;
//   PATH.png, .jpg   a texture (Texture2D of the image's size); PATH.anim, PATH.mat a blank AnimationClip, Material;
//   PATH.<any other> a text asset (TextAsset.text / bytes), e.g. .txt .xml .json .bytes;
//   nothing          art that is not written: a blank GameObject named after PATH's last part (or, when a
//                    texture, sound, material... is asked for, a blank one of that type; asked for with no
//                    type under a folder named texture..., a blank texture).
// A scene NAME is built from Assets/Scenes/NAME.view in the same format, each path's first part naming one
// of the scene's root objects (e.g. `MyRoot MyRoot`).
//
// View format, one line an object: its path from the prefab root (`.` or nothing before the first blank for
// the root; parts joined by `/`), then the class names of its components (short or namespace-qualified),
// separated by blanks. Lines starting with # are comments. Two more kinds of token place the object and set its
// components as the prefab would: `@x,y,z` is its localPosition, `Class.member=value` sets a public field or
// property of its component of that class (int, float, bool, string, enum, Vector2/3 as `x,y,z`; a GameObject or
// component as its path from the view's root; a texture, material or other asset as its Resources path). The
// class may be namespace-qualified (class and member split at the last '.' before '='). A `!` token marks an object
// that starts inactive, as a prefab keeps an object hidden until the code shows it. A `=` token marks an object whose
// components are only those its line lists (and those the code adds): asking it for another finds none, as on a
// prefab that lacks it; a `/` token marks one whose children are only those the view lists (and those the code
// adds): looking up another finds none, as under a prefab's empty grid. Example:
//   .               UIPanel UI_Bag
//   Anchor/btn_close UIButton UISprite @0,-300,0 UISprite.spriteName=btn_close
//   Anchor/spr_tip   UISprite !
// The objects stay blank: lookups of children and components the view does not name fill them in.
//
// PATH.asset is a ScriptableObject asset: its first line the class name, then a line a public field,
// `name: value`, a List or array giving its values separated by blanks. Loading it gives one instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    static class Views
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string ScenePath(string name) { return Path.Combine(Application.dataPath, "Scenes", name + ".view"); }

        /// <summary>The asset at that path (no extension) as the type asked; each asset is read once.</summary>
        internal static Object Load(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string dir = Path.GetDirectoryName(path);
            string text = Directory.Exists(dir)
                ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".view") && !f.EndsWith(".asset") && !f.EndsWith(".meta"))
                : null;
            if (File.Exists(path + ".asset"))
                return Cached(path + ".asset", () => ReadAsset(path + ".asset", name));
            if (text != null && (text.EndsWith(".png") || text.EndsWith(".jpg")) && type.IsAssignableFrom(typeof(Texture2D)))
                return Cached(text, () =>
                {
                    Texture2D image = new Texture2D(2, 2) { name = name };
                    image.LoadImage(File.ReadAllBytes(text));
                    return image;
                });
            Type art = text == null ? null : text.EndsWith(".anim") ? typeof(AnimationClip) : text.EndsWith(".mat") ? typeof(Material) : null;
            if (art != null && type.IsAssignableFrom(art))
                return Cached(text, () =>
                {
                    Object blankArt = (Object)Activator.CreateInstance(art, true);
                    blankArt.name = name;
                    return blankArt;
                });
            if (text != null && type.IsAssignableFrom(typeof(TextAsset)))
                return Cached(text, () => new TextAsset(File.ReadAllBytes(text)) { name = name });
            if (type == typeof(TextAsset))
                return null;
            // Missing art loaded with no type is of the kind its folder holds: under a texture folder, a texture.
            if (type == typeof(Object) && text == null && !File.Exists(path + ".view")
                && (dir ?? string.Empty).Split('/', '\\').Any(part => part.StartsWith("texture", StringComparison.OrdinalIgnoreCase)))
                type = typeof(Texture2D);
            if (!type.IsAssignableFrom(typeof(GameObject)) && !typeof(Component).IsAssignableFrom(type))
                return Cached(path + "|" + type.FullName, () =>
                {
                    Object art = (Object)Activator.CreateInstance(type, true);
                    art.name = name;
                    return art;
                });
            GameObject go = (GameObject)Cached(path, () =>
            {
                GameObject made = new GameObject(name);
                made.blank = true;
                made.asset = true;
                EngineHost.roots.Remove(made);
                if (File.Exists(path + ".view"))
                    Build(made, File.ReadAllLines(path + ".view"));
                return made;
            });
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
        }

        static Object Cached(string key, Func<Object> read)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(key, out Object o) || Object.Dead(o))
                    cache[key] = o = read();
                return o;
            }
        }

        /// <summary>Builds the scene's roots from its view file (see the top of this file), then wakes them.</summary>
        internal static void BuildScene(string name)
        {
            string file = ScenePath(name);
            if (!File.Exists(file))
            {
                Debug.LogError("Scene file missing: " + file);
                return;
            }
            GameObject holder = new GameObject(name);
            holder.blank = true;
            holder.asset = true;
            EngineHost.roots.Remove(holder);
            Build(holder, File.ReadAllLines(file));
            Transform[] made = holder.transform.children.ToArray();
            holder.transform.children.Clear();
            holder.destroyed = true;
            foreach (Transform t in made)
            {
                t.parentT = null;
                EngineHost.roots.Add(t.go);
            }
            foreach (Transform t in made)
                EngineHost.Refresh(t.go);
        }

        static Object ReadAsset(string file, string name)
        {
            string[] lines = File.ReadAllLines(file);
            Type type = EngineHost.FindType(lines[0].Trim());
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    Set(asset, line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim(), null);
            }
            return asset;
        }

        /// <summary>Sets a public field or property of the object from its text form; a GameObject or component
        /// is named by its path from the view's root.</summary>
        static void Set(object target, string member, string value, Transform root)
        {
            var f = target.GetType().GetField(member);
            var p = f == null ? target.GetType().GetProperty(member) : null;
            Type t = f != null ? f.FieldType : p?.PropertyType;
            if (t == null)
            {
                Debug.LogWarning("View: no member " + member + " in " + target.GetType().Name);
                return;
            }
            object v = root != null && typeof(Object).IsAssignableFrom(t) ? Reference(root, value, t) : Parse(value, t);
            if (f != null)
                f.SetValue(target, v);
            else
                p.SetValue(target, v);
        }

        static object Reference(Transform root, string path, Type t)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
                return Resources.Load(path, t);
            Transform at = path == "." ? root : root.Find(path);
            return t == typeof(GameObject) ? at.gameObject : t == typeof(Transform) ? at : (object)at.gameObject.GetComponent(t);
        }

        static object Parse(string s, Type t)
        {
            Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (item != null)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (string part in s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                    list.Add(Parse(part, item));
                if (!t.IsArray)
                    return list;
                Array a = Array.CreateInstance(item, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            if (t == typeof(string))
                return s;
            if (t.IsEnum)
                return Enum.Parse(t, s);
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                float[] n = s.Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                return t == typeof(Vector2) ? (object)new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            }
            return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        static void Build(GameObject root, string[] lines)
        {
            List<GameObject> listingChildren = new List<GameObject>();
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                int i = 0;
                while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    i++;
                string path = line.Substring(0, i);
                Transform t = path == "." || path.Length == 0 ? root.transform : root.transform.Find(path);
                foreach (string cls in line.Substring(i).Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (cls == "!")
                    {
                        t.gameObject.SetActive(false);
                        continue;
                    }
                    if (cls == "=")
                    {
                        t.gameObject.componentsListed = true;
                        continue;
                    }
                    if (cls == "/")
                    {
                        listingChildren.Add(t.gameObject);
                        continue;
                    }
                    if (cls.StartsWith("@"))
                    {
                        t.localPosition = (Vector3)Parse(cls.Substring(1), typeof(Vector3));
                        continue;
                    }
                    int eq = cls.IndexOf('='), dot = eq > 0 ? cls.LastIndexOf('.', eq) : -1;
                    if (eq > 0 && dot > 0 && dot < eq)
                    {
                        Component c = t.gameObject.GetComponent(cls.Substring(0, dot));
                        if (c == null)
                            Debug.LogWarning("View: no component " + cls.Substring(0, dot) + " on " + path);
                        else
                            Set(c, cls.Substring(dot + 1, eq - dot - 1), cls.Substring(eq + 1), root.transform);
                        continue;
                    }
                    Type type = EngineHost.FindType(cls);
                    if (type == null)
                        Debug.LogWarning("View: no component class " + cls);
                    else if (t.gameObject.components.All(c => c.GetType() != type))
                        t.gameObject.AddComponent(type);
                }
            }
            // Marked last, as the lines below such an object make its children.
            foreach (GameObject go in listingChildren)
                go.childrenListed = true;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] data) { this.data = data; }

        public byte[] bytes { get { return data; } }

        public string text
        {
            get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string Base(string path) { return Path.Combine(Application.dataPath, "Resources", path); }

        public static Object Load(string path) { return Views.Load(Base(path), typeof(Object)); }
        public static Object Load(string path, Type type) { return Views.Load(Base(path), type); }
        public static T Load<T>(string path) where T : Object { return (T)Views.Load(Base(path), typeof(T)); }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static void UnloadAsset(Object asset)
        {
            lock (Views.cache)
                foreach (var kv in Views.cache.Where(kv => kv.Value == asset).ToArray())
                    Views.cache.Remove(kv.Key);
        }
    }

    /// <summary>A bundle file's assets are read from the folder beside it named after it (see the top of this
    /// file): bundle "x/ui_bag.dat" holds "x/ui_bag/<asset>", its mainAsset being "x/ui_bag/ui_bag". A bundle
    /// made from memory has no folder, so its assets are blank.</summary>
    public class AssetBundle : Object
    {
        readonly string folder;

        internal AssetBundle(string path)
        {
            folder = path == null ? null : Path.ChangeExtension(path, null);
            name = Path.GetFileName(folder ?? "");
        }

        string Place(string asset) { return Path.Combine(folder ?? Path.Combine(Path.GetTempPath(), "AssetBundle"), asset); }

        public static AssetBundle CreateFromFile(string path) { return new AssetBundle(path); }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(null); }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle(null) };
        }

        public Object mainAsset { get { return Load(name.Length > 0 ? name : "main"); } }

        public Object Load(string name) { return Views.Load(Place(name), typeof(Object)); }
        public Object Load(string name, Type type) { return Views.Load(Place(name), type); }

        public Object[] LoadAll()
        {
            return folder == null || !Directory.Exists(folder) ? new Object[0]
                : Directory.GetFiles(folder).Select(Path.GetFileNameWithoutExtension).Distinct().Select(Load).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public float progress { get { return 1; } }
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>Fetches a URL: http and https through HttpClient in the background, file:// (or a plain path)
    /// read at once. A coroutine yielding it waits until isDone.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly System.Threading.Tasks.Task task;
        byte[] data;
        string failure;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                task = Fetch(postData);
            else
            {
                string file = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
                if (File.Exists(file))
                    data = File.ReadAllBytes(file);
                else
                    failure = "Couldn't open file " + file;
            }
        }

        async System.Threading.Tasks.Task Fetch(byte[] postData)
        {
            try
            {
                using (HttpResponseMessage r = postData == null ? await http.GetAsync(url) : await http.PostAsync(url, new ByteArrayContent(postData)))
                {
                    foreach (var h in r.Headers.Concat(r.Content.Headers))
                        responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode)
                        failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                    data = body;
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException?.Message ?? e.Message;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return task == null || task.IsCompleted; } }
        public float progress { get { return isDone ? 1 : 0; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone ? data ?? new byte[0] : null; } }
        public string text { get { return isDone && data != null ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : ""; } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && failure == null)
                    bundle = new AssetBundle(url.StartsWith("http") ? null : url.Replace("file://", ""));
                return bundle;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose() { }
    }
}
