// Stand-in for Unity's rendering, audio, physics, navigation, animation, camera and resource parts: plain holders of
// their values, with straight-line navigation, falling bodies with collision messages, a trigger→state animator,
// clip-length audio and pointer raycasts.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // ---------------------------------------------------------------- assets

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    /// <summary>A material: its shader and the properties set on it, by name (an immutable map, so that a copy
    /// made by Instantiate keeps its own values).</summary>
    public class Material : Object
    {
        ImmutableDictionary<string, object> properties = ImmutableDictionary<string, object>.Empty;
        public Shader shader;
        internal Renderer instanceOf;   // the renderer this is the own copy of

        public Material(Shader shader) { this.shader = shader; color = Color.white; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = source.properties;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { properties = properties.SetItem(name, value); }
        public void SetFloat(string name, float value) { properties = properties.SetItem(name, value); }
        public void SetVector(string name, Vector4 value) { properties = properties.SetItem(name, value); }
        public void SetTextureOffset(string name, Vector2 value) { properties = properties.SetItem(name + "_ST.offset", value); }

        Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) && v is Color c ? c : default(Color); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A texture whose pixels are kept in memory (row 0 at the bottom, as in Unity).</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[Math.Max(0, width * height)];
        }

        /// <summary>Coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return default(Color);
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>A sprite showing the texture (the whole of it here).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>A clip of that name lasting length seconds (no samples are held).</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }

        public float length { get; private set; }
    }

    public class Mesh : Object
    {
        internal MeshFilter instanceOf;   // the filter this is the own copy of
        Vector3[] _vertices = new Vector3[0];
        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = value ?? new Vector3[0]; } }
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        public void Clear()
        {
            _vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
            normals = new Vector3[0];
        }

        /// <summary>Sets bounds to the box around the vertices.</summary>
        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = default(Bounds); return; }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name, _vertices = (Vector3[])_vertices.Clone(), triangles = (int[])triangles.Clone(),
                uv = (Vector2[])uv.Clone(), normals = (Vector3[])normals.Clone(), bounds = bounds
            };
        }
    }

    // ---------------------------------------------------------------- transforms shared by the parts below

    static class WorldSpace
    {
        /// <summary>The world box around a local box of the object (its 8 corners moved to the world).</summary>
        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Bounds world = new Bounds(t.TransformPoint(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
                world.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return world;
        }
    }

    // ---------------------------------------------------------------- rendering

    public class Renderer : Component
    {
        Material[] _materials = new Material[0];

        public bool enabled { get; set; } = true;

        /// <summary>The first material as assigned, shared with whoever else uses it.</summary>
        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new[] { value }; else _materials[0] = value; }
        }

        /// <summary>As in Unity, reading gives this renderer its own copies of the shared materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++) Own(i);
                return (Material[])_materials.Clone();
            }
            set { _materials = (Material[])(value ?? new Material[0]).Clone(); }
        }

        public Material material
        {
            get
            {
                if (_materials.Length == 0) return null;
                Own(0);
                return _materials[0];
            }
            set { sharedMaterial = value; }
        }

        void Own(int i)
        {
            Material m = _materials[i];
            if (m == null || m.instanceOf == this) return;
            _materials[i] = new Material(m) { name = m.name + " (Instance)", instanceOf = this };
        }

        /// <summary>The world box around the object's mesh, or an empty box at its position.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null) return WorldSpace.ToWorld(transform, mf.sharedMesh.bounds);
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>As in Unity, reading gives this object its own copy of the shared mesh (or a new mesh).</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.instanceOf != this)
                {
                    sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Copy();
                    sharedMesh.instanceOf = this;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Light : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientLight { get; set; } = Color.white;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn here: there is no screen to copy to.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    // ---------------------------------------------------------------- camera and UI rectangles

    /// <summary>A pinhole camera at its transform, looking along its forward, over the host's Screen size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        static Camera lastMain;

        /// <summary>The first enabled camera of the loaded objects whose object is tagged MainCamera (kept until it no longer is).</summary>
        public static Camera main
        {
            get
            {
                if (lastMain == null || !lastMain.enabled || !lastMain.gameObject.activeInHierarchy || lastMain.gameObject.tag != "MainCamera")
                    lastMain = FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
                return lastMain;
            }
        }

        float FocalLength { get { return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

        /// <summary>The ray from the camera through that screen point; the host's pointer is over what it hits.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 dir = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, FocalLength);
            Ray r = new Ray(transform.position, transform.rotation * dir);
            r.fromPointer = true;
            return r;
        }

        /// <summary>Screen pixels of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(p.z) < 1e-6f) p.z = 1e-6f;
            float f = FocalLength;
            return new Vector3(Screen.width * 0.5f + f * p.x / p.z, Screen.height * 0.5f + f * p.y / p.z, p.z);
        }
    }

    /// <summary>The rectangle of a UI object, relative to its pivot at transform.position (in screen pixels).</summary>
    public class RectTransform : Component
    {
        public Rect rect { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's pivot (UI objects sit at screen pixels).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 pivot = rect.transform.position;
            localPoint = new Vector2(screenPoint.x - pivot.x, screenPoint.y - pivot.y);
            return true;
        }
    }

    // ---------------------------------------------------------------- physics

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The world box the collider occupies.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds { get { return WorldSpace.ToWorld(transform, new Bounds(center, size)); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        public override Bounds bounds
        {
            get { return sharedMesh != null ? WorldSpace.ToWorld(transform, sharedMesh.bounds) : base.bounds; }
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    /// <summary>A body's physical settings and velocity; no simulation moves it here.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;

        /// <summary>Changes the velocity by the force as mode says (the spin it would add is not kept).</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force / mass * Time.deltaTime; break;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// One physics step: each non-kinematic body falls and moves by its velocity and comes to rest on top of a
        /// collider without a body that it reaches (the floor); OnCollisionEnter goes to both objects when such a
        /// body's collider starts to overlap another collider (the UI's widgets are not in the world). A body strikes
        /// only the first other body's collider it meets in a step, the nearest to where it was, and loses its
        /// horizontal velocity there, so it flies on through no others.
        /// </summary>
        internal static void Step(float dt, Component[] all)
        {
            var bodies = all.OfType<Rigidbody>().Where(b => !b.destroyed && !b.isKinematic && b.GetComponent<Collider>() != null && b.gameObject.activeInHierarchy).ToArray();
            if (bodies.Length == 0 && touching.Count == 0) return;
            var colliders = all.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.transform.root.GetComponent<UIRoot>() == null).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var body in bodies)
            {
                var own = body.GetComponent<Collider>();
                Vector3 start = own.bounds.center;
                bool struck = false;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                foreach (var other in colliders.Where(c => own.bounds.Intersects(c.bounds)).OrderBy(c => (c.bounds.center - start).sqrMagnitude))
                {
                    if (other.gameObject == body.gameObject || !own.bounds.Intersects(other.bounds)) continue;
                    Bounds b = own.bounds, o = other.bounds;
                    if (other.GetComponent<Rigidbody>() == null && body.velocity.y <= 0f && o.max.y >= b.min.y && o.center.y <= start.y)
                    {
                        body.transform.position += new Vector3(0f, o.max.y - b.min.y, 0f);
                        body.velocity = Vector3.zero;
                    }
                    if (!body.detectCollisions) continue;
                    now.Add((own, other));
                    if (touching.Contains((own, other))) continue;
                    if (other.GetComponent<Rigidbody>() != null)
                    {
                        if (struck) continue;
                        struck = true;
                        body.velocity = new Vector3(0f, body.velocity.y, 0f);
                    }
                    Host.SendMessage(body.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                    Host.SendMessage(other.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject });
                }
            }
            touching = now;
        }

        /// <summary>
        /// A ray from the pointer hits the object the host's pointer is over (Host.hovered) if it has an enabled
        /// collider on the mask's layers. Any other ray hits the nearest collider box in its way (not one it
        /// starts inside).
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            if (ray.fromPointer)
            {
                GameObject go = Host.hovered;
                Collider c = go != null && go.activeInHierarchy ? go.GetComponent<Collider>() : null;
                if (c == null || !c.enabled || (layerMask & (1 << go.layer)) == 0) return false;
                Vector3 point = c.bounds.center;
                float along = Vector3.Dot(point - ray.origin, ray.direction);
                if (along > maxDistance) return false;
                hitInfo = new RaycastHit { point = point, normal = Vector3.up, distance = Math.Max(0f, along), collider = c };
                return true;
            }
            float best = float.PositiveInfinity;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float d;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance || d >= best) continue;
                best = d;
                Vector3 p = ray.GetPoint(d);
                hitInfo = new RaycastHit { point = p, normal = FaceNormal(b, p), distance = d, collider = c };
            }
            return best < float.PositiveInfinity;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        // The outward normal of the box face that p lies on.
        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 q = p - b.center, e = b.extents;
            float dx = e.x - Math.Abs(q.x), dy = e.y - Math.Abs(q.y), dz = e.z - Math.Abs(q.z);
            if (dx <= dy && dx <= dz) return new Vector3(Math.Sign(q.x), 0, 0);
            if (dy <= dz) return new Vector3(0, Math.Sign(q.y), 0);
            return new Vector3(0, 0, Math.Sign(q.z));
        }

        /// <summary>Nothing blocks a line of sight here: a linecast never hits.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, DefaultRaycastLayers);
        }
    }

    // ---------------------------------------------------------------- audio

    /// <summary>Holds its clip and volume; a clip "plays" for its length in unscaled time.</summary>
    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        bool playing, paused;
        float position;
        double startedAt, oneShotsEndAt;

        static double Now { get { return Time.realElapsed; } }

        public float volume { get; set; } = 1f;

        /// <summary>Setting the clip stops what was playing.</summary>
        public AudioClip clip
        {
            get { return _clip; }
            set { Stop(); _clip = value; }
        }

        /// <summary>The play position in seconds in the clip.</summary>
        public float time
        {
            get
            {
                if (!ClipPlaying()) return playing && !paused ? 0f : position;
                return paused ? position : (float)(position + Now - startedAt);
            }
            set { position = value; startedAt = Now; }
        }

        bool ClipPlaying()
        {
            if (!playing || _clip == null) return false;
            return paused || position + Now - startedAt < _clip.length;
        }

        public bool isPlaying { get { return (ClipPlaying() && !paused) || Now < oneShotsEndAt; } }

        public void Play()
        {
            if (ClipPlaying()) position = 0f;
            else if (_clip != null && position >= _clip.length) position = 0f;
            playing = true;
            paused = false;
            startedAt = Now;
        }

        /// <summary>Plays the clip over the current one, without changing it.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) oneShotsEndAt = Math.Max(oneShotsEndAt, Now + clip.length);
        }

        /// <summary>The same, at volumeScale times the source's volume (which nothing here hears).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            PlayOneShot(clip);
        }

        public void Pause()
        {
            if (!playing || paused) return;
            position = time;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt = Now;
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0f;
            oneShotsEndAt = 0f;
        }
    }

    // ---------------------------------------------------------------- animation

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) { return this.name == name; }
    }

    /// <summary>
    /// A small state machine given by the scene builder: controller maps a trigger or bool name to the state it
    /// leads to, and a state name to the state it passes to once it has run stateLength seconds (as an animation
    /// clip that ends). SetBool(name, false) follows the entry "!name". events maps a state to the methods its
    /// clip's animation events call, sent to this object's components at even steps through the state's run.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> controller = new Dictionary<string, string>();
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        public string state = "";
        public float stateLength = 1f;
        public float speed { get; set; } = 1f;
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        float inState;
        int sent;
        bool stopped;

        public void SetTrigger(string name) { Go(name); }

        public void SetBool(string name, bool value)
        {
            Go(value ? name : "!" + name);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        /// <summary>Stops playing: the state no longer moves on by itself.</summary>
        public void Stop() { stopped = true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state }; }

        void Go(string name)
        {
            string next;
            if (controller != null && controller.TryGetValue(name, out next))
            {
                state = next;
                inState = 0f;
                sent = 0;
                stopped = false;
            }
        }

        void Update()
        {
            if (stopped || controller == null) return;
            inState += Time.deltaTime * speed;
            string[] methods;
            if (events != null && events.TryGetValue(state, out methods))
                while (sent < methods.Length && inState >= stateLength * sent / methods.Length)
                    Host.SendMessage(gameObject, methods[sent++]);
            string next;
            if (inState >= stateLength && controller.TryGetValue(state, out next) && next != state)
            {
                state = next;
                inState = 0f;
                sent = 0;
            }
        }
    }

    // ---------------------------------------------------------------- navigation

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
    }

    /// <summary>The navigation mesh covers everything: every point is on it.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static int pathfindingIterationsPerFrame { get; set; } = 100;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    /// <summary>Walks its object straight towards the destination at speed and stops within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 destination { get; set; }
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return enabled; } }

        /// <summary>The straight distance left to the destination (0 with no path).</summary>
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            if (!hasPath) { velocity = Vector3.zero; return; }
            Vector3 to = destination - transform.position;
            float step = Math.Min(speed * dt, Math.Min(to.magnitude, to.magnitude - stoppingDistance + 0.001f));   // ends just inside the stopping distance
            if (step <= 1e-4f) { velocity = Vector3.zero; return; }
            Vector3 dir = to.normalized;
            transform.position += dir * step;
            velocity = dir * (step / dt);
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    // ---------------------------------------------------------------- resources and web

    /// <summary>Loads from the folder Resources beside the program: text files as TextAssets, anything else as a
    /// blank placeholder of the asked type named after the file.</summary>
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".csv", ".xml", ".json", ".bytes", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        static bool IsText(string file) { return textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()); }

        /// <summary>The asset at path (no extension), or null; with no type asked, the extension picks one.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path) && !f.EndsWith(".meta"));
            return file == null ? null : LoadFile(file, TypeOf(file));
        }

        /// <summary>Every asset of type T in the folder at path, in name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        /// <summary>Every live object of type T, on active and inactive objects alike (assets are not listed).</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject))) return Host.LiveObjects().OfType<T>().ToArray();
            return Host.LiveObjects().SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        static Type TypeOf(string file)
        {
            if (IsText(file)) return typeof(TextAsset);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".mat": return typeof(Material);
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".tif": case ".bmp": case ".gif": case ".exr":
                    return typeof(Texture2D);
                case ".wav": case ".ogg": case ".mp3": case ".aif": case ".aiff": return typeof(AudioClip);
                case ".shader": return typeof(Shader);
                default: return typeof(Object);
            }
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.FullName;
            Object o;
            if (loaded.TryGetValue(key, out o) && o != null) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            if (IsText(file)) o = type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllText(file)) : null;
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(AudioClip)) o = new AudioClip(name, 0f);
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type == typeof(Object)) o = new Object();
            if (o == null) return null;
            o.name = name;
            loaded[key] = o;
            return o;
        }
    }

    /// <summary>A web request: with a body it is POSTed in the background; nothing is read back.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        public WWW(string url, byte[] postData)
        {
            // WWW_SERVER (scheme://host:port), when set, takes the place of the URL's own server; path and query stay.
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
            var content = new ByteArrayContent(postData ?? new byte[0]);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            // A failed post is dropped, as the game never looks at the answer.
            Task.Run(() => client.PostAsync(url, content)).ContinueWith(t => t.Exception);
        }
    }
}
