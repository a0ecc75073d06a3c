// Stand-in for the Unity engine: the built-in components and assets (cameras, colliders and raycasts,
// renderers, materials, textures, meshes, sound, animation, particles). Nothing is drawn, played or
// simulated: each keeps the state the code sets and reads. Art is not written, so on a blank object an
// Animation holds whatever clip is asked for (of length 0), and a new renderer holds one blank material.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Looks along its transform's forward axis over the whole screen; the transform's scale is ignored.
    /// Camera.main is the first active camera tagged MainCamera, or else the first active camera.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        float? aspectSet;

        public float aspect
        {
            get { return aspectSet ?? (float)Screen.width / Screen.height; }
            set { aspectSet = value; }
        }

        /// <summary>The enabled cameras of active objects in the scene.</summary>
        public static Camera[] allCameras
        {
            get { return EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // When no enabled camera is tagged MainCamera, this stub falls back to the first
                // enabled camera of any tag, whereas Unity's Camera.main gives null in that case.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        /// <summary>The camera drawing now: none, since nothing is drawn.</summary>
        public static Camera current { get { return null; } }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }

        // Half the view's height and width at that depth.
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z), w = h * aspect;
            Transform t = transform;
            return t.position + t.rotation * new Vector3((v.x * 2 - 1) * w, (v.y * 2 - 1) * h, v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
            float h = HalfHeight(local.z), w = h * aspect;
            return h == 0 ? new Vector3(0.5f, 0.5f, local.z) : new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public struct Ray
    {
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    /// <summary>A collider is a box (BoxCollider, and the other kinds as their enclosing box) in its
    /// object's space, so it turns and scales with the object.</summary>
    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

        /// <summary>Distance along the ray to where it enters the box, or null.</summary>
        internal float? Hit(Ray ray, float maxDistance)
        {
            Transform t = transform;
            Bounds box = LocalBox;
            Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = box.center[i] - box.size[i] / 2, max = box.center[i] + box.size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min || o[i] > max)
                        return null;
                    continue;
                }
                float a = (min - o[i]) / d[i], b = (max - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > far || far < 0)
                return null;
            // The local ray step d stands for one world unit along the ray.
            float dist = Math.Max(near, 0);
            // A ray whose origin lies inside the box hits at distance 0 here, since near is raised
            // to 0 above, while Unity's raycasts do not report a collider that contains the ray's
            // origin.
            return dist <= maxDistance ? dist : (float?)null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        internal override Bounds LocalBox { get { return new Bounds(center, size); } }

        /// <summary>The world-space box enclosing the collider (exact when the object is not turned).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2;

        internal override Bounds LocalBox { get { return new Bounds(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); } }
    }

    public class CharacterController : Collider
    {
    }

    public static class Physics
    {
        /// <summary>
        /// The mask passed here is -1, so colliders on the Ignore Raycast layer are hit too;
        /// Unity's overload uses Physics.DefaultRaycastLayers, which leaves that layer out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, -1); }

        /// <summary>The nearest enabled collider of an active object on the layers of the mask that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (Collider c in EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<Collider>()))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                float? d = c.Hit(ray, maxDistance);
                if (d.HasValue && d.Value < best)
                {
                    best = d.Value;
                    hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * d.Value };
                }
            }
            return hit.collider != null;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = { new Material(Shader.Find("")) };
        [NonSerialized] bool instanced;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); instanced = false; }
        }

        /// <summary>This renderer's own copies of its materials, made on first use as Unity does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = shared.Select(m => m == null ? null : new Material(m)).ToArray();
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; instanced = true; }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        internal readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        internal float startWidth, endWidth;

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These arrays are plain fields handed out by reference, so editing one in place changes
        /// the mesh at once; Unity's mesh getters return copies, and an edit only takes effect once
        /// the array is assigned back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        /// <summary>Nothing is drawn or culled, so there are no bounds to keep.</summary>
        public void RecalculateBounds() { }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            normals = n.Select(v => v.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        /// <summary>This filter's own copy of its mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || !ownMesh)
                {
                    sharedMesh = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
                    ownMesh = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; ownMesh = true; }
        }

        [NonSerialized] bool ownMesh;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (shaders are art: each name stands for a blank one).</summary>
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                // An unknown name gets a new blank shader, so Find never gives null in this stub;
                // Unity's Shader.Find gives null when no shader of that name exists.
                if (!shaders.TryGetValue(name, out Shader s))
                    shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset;

        internal Material() { shader = Shader.Find(""); }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset;
            values = new Dictionary<string, object>(source.values);
            name = source.name;
        }

        public void SetColor(string property, Color color) { values[property] = color; }
        public void SetFloat(string property, float value) { values[property] = value; }
        public void SetTexture(string property, Texture texture) { values[property] = texture; }
        public float GetFloat(string property) { return values.TryGetValue(property, out object v) ? (float)v : 0; }

        public Color color
        {
            get { return values.TryGetValue("_Color", out object v) ? (Color)v : Color.white; }
            set { values["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return values.TryGetValue("_MainTex", out object v) ? (Texture)v : null; }
            set { values["_MainTex"] = value; }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        ARGB4444 = 2,
        RGB24 = 3,
        ARGB32 = 5
    }

    /// <summary>Pixels are kept in memory; LoadImage reads a PNG's or JPEG's size (the pixels stay clear, since
    /// nothing is drawn); EncodeToPNG writes a real PNG; ReadPixels has no screen to read, so it reads clear.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        internal Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        public bool LoadImage(byte[] data)
        {
            int w = 0, h = 0;
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                w = BigEndian(data, 16);
                h = BigEndian(data, 20);
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // JPEG: walk the segments to the frame header (SOF0..SOF15 but DHT, JPG and DAC).
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                    if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xCF && data[i + 1] != 0xC4 && data[i + 1] != 0xC8 && data[i + 1] != 0xCC)
                    {
                        h = data[i + 5] << 8 | data[i + 6];
                        w = data[i + 7] << 8 | data[i + 8];
                        break;
                    }
            }
            if (w <= 0 || h <= 0)
                return false;
            Resize(w, h);
            return true;
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                pixels[y * width + x] = color;
        }

        Color Pixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), fx), Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx), fy);
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.clear);
        }

        /// <summary>Pixels live in memory only, so there is nothing to upload.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        z.Write(new[] { c.r, c.g, c.b, c.a });
                    }
                }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>The stand-in has no JPEG encoder: the bytes are the PNG encoding.</summary>
        public byte[] EncodeToJPG(int quality) { return EncodeToPNG(); }

        static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            s.Write(Be(data.Length));
            s.Write(body);
            s.Write(Be((int)~crc));
        }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Plays nothing aloud: a played clip counts as playing for its length, or until stopped when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float playing = float.NaN;

        public bool isPlaying
        {
            get { return !float.IsNaN(playing) && clip != null && (loop || Time.time < playing + clip.length); }
        }

        public void Play() { playing = Time.time; }
        public void Stop() { playing = float.NaN; }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }

    public class AnimationClip : Object
    {
        public float length { get; internal set; }
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        internal float started = float.NaN;
        internal Animation owner;

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float length { get { return clip.length; } }
        public float speed = 1;
        public WrapMode wrapMode;

        public float time
        {
            get { return float.IsNaN(started) ? 0 : (Time.time - started) * speed; }
            set { started = Time.time - (speed == 0 ? 0 : value / speed); }
        }

        internal bool playing
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip.wrapMode;
                // Played backwards (a negative speed) it runs until its time is back at 0.
                return !float.IsNaN(started) && (mode == WrapMode.Loop || (speed < 0 ? time > 0 : time < length));
            }
        }
    }

    /// <summary>Keeps its clips and which are playing; a clip plays for its length unless it loops.</summary>
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.FirstOrDefault(x => x.name == name);
                if (s == null && gameObject != null && gameObject.blank)
                    AddClip(new AnimationClip { name = name }, name);
                return states.FirstOrDefault(x => x.name == name);
            }
        }

        public void AddClip(AnimationClip c, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = c, name = newName, owner = this });
        }

        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public bool IsPlaying(string name) { return this[name]?.playing == true; }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string name, PlayMode mode) { return Play(name); }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null)
                return false;
            foreach (AnimationState other in states)
                other.started = float.NaN;
            s.started = Time.time;
            return true;
        }

        /// <summary>Starts the clip when the one playing now ends (at once when none is playing).</summary>
        public AnimationState PlayQueued(string name)
        {
            AnimationState s = this[name];
            if (s == null)
                return null;
            AnimationState now = states.FirstOrDefault(x => x.playing && x != s);
            s.started = now == null ? Time.time : Time.time + (now.length - now.time) / (now.speed == 0 ? 1 : now.speed);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
                s.started = float.NaN;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    /// <summary>Keeps the state last played and its speed; states are art, so their length is 0.</summary>
    public class Animator : Behaviour
    {
        internal string state;
        public float speed = 1;

        public void Play(string stateName) { state = stateName; }
        /// <summary>
        /// The layer and normalizedTime arguments are ignored here; Unity starts the state on that
        /// layer at that normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        public Keyframe[] keys { get; set; }

        /// <summary>The curve's value at that time: Hermite between keys, held flat outside them.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float dt = b.time - a.time, t = dt == 0 ? 1 : (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt
                        + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
                }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Emits nothing: keeps whether it plays. Its renderer is the object's (one is added if missing).</summary>
    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float startSize = 1;
        internal bool playing;

        public void Play() { playing = true; }
        public void Clear() { }

        public Renderer renderer
        {
            get { return gameObject.GetComponent<Renderer>() ?? gameObject.AddComponent<MeshRenderer>(); }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    /// <summary>There is no Java on this platform: a call goes to the handler a stand-in registered for that Java
    /// class name (as the platform's Java side would answer it); other calls are logged and do nothing.</summary>
    public class AndroidJavaClass
    {
        static readonly Dictionary<string, Func<string, object[], object>> handlers = new Dictionary<string, Func<string, object[], object>>();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public static void Register(string className, Func<string, object[], object> handler) { handlers[className] = handler; }

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (handlers.TryGetValue(className, out var handler))
                return (T)handler(methodName, args);
            Debug.LogWarning("AndroidJavaClass " + className + "." + methodName + ": no Java on this platform");
            return default(T);
        }
    }

    public class Font : Object
    {
    }
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
}

namespace UnityEngine.EventSystems
{
}
