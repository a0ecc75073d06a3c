// Stand-in for the Unity engine: loading assets and scenes (Resources, AssetBundle, TextAsset, WWW).
//
// An asset at PATH (Assets/Resources/<path> for Resources; for a bundle file, in the folder beside it named
// after it, see AssetBundle) is read from:
//   PATH.view        a view: the prefab's object tree (format below), built as a blank GameObject;
//   PATH.<any other> a text asset (TextAsset.text / bytes), e.g. .txt .xml .json .bytes;
//   nothing          art that is not written: a blank GameObject named after PATH's last part (or, when a
//                    texture, sound, material... is asked for, a blank one of that type).
// A scene NAME is built from Assets/Scenes/NAME.view in the same format, each path's first part naming one
// of the scene's root objects (e.g. `MyRoot MyRoot`).
//
// View format, one line an object: its path from the prefab root (`.` or nothing before the first blank for
// the root; parts joined by `/`), then the class names of its components (short or namespace-qualified),
// separated by blanks. Lines starting with # are comments. Example:
//   .               UIPanel UI_Bag
//   Anchor/btn_close UIButton UISprite
// The objects stay blank: lookups of children and components the view does not name fill them in.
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
                ? Directory.GetFiles(dir, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".view") && !f.EndsWith(".meta"))
                : null;
            if (text != null && type.IsAssignableFrom(typeof(TextAsset)))
                return Cached(text, () => new TextAsset(File.ReadAllBytes(text)) { name = name });
            if (type == typeof(TextAsset))
                return null;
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

        static void Build(GameObject root, string[] lines)
        {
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
                    Type type = EngineHost.FindType(cls);
                    if (type == null)
                        Debug.LogWarning("View: no component class " + cls);
                    else if (t.gameObject.components.All(c => c.GetType() != type))
                        t.gameObject.AddComponent(type);
                }
            }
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
