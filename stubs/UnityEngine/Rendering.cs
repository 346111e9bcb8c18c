// Stand-in for Unity's cameras, renderers, effects, animation and audio (not Unity itself; nothing
// is drawn or heard). Orthographic cameras really map screen points to the world and give frustum
// planes; renderers have bounds from their transform (a 1x1 unit sprite); Animator, AudioSource,
// LineRenderer and ParticleSystem keep what they are told so it can be read back; an Animator trigger
// also sends the animation events of the clip it starts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                return Engine.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float pixelWidth { get { return rect.width * Screen.width; } }
        public float pixelHeight { get { return rect.height * Screen.height; } }
        public float aspect { get { return pixelWidth / pixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = (p.x - rect.x * Screen.width) / pixelWidth * 2f - 1f;
            float ny = (p.y - rect.y * Screen.height) / pixelHeight * 2f - 1f;
            return transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize) + transform.forward * p.z;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        }
    }

    public static class GeometryUtility
    {
        // The six planes of an orthographic camera's view box, normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position;
            float h = camera.orthographicSize, w = h * camera.aspect;
            return new[]
            {
                new Plane(t.right, p - t.right * w),
                new Plane(-t.right, p + t.right * w),
                new Plane(t.up, p - t.up * h),
                new Plane(-t.up, p + t.up * h),
                new Plane(t.forward, p + t.forward * camera.nearClipPlane),
                new Plane(-t.forward, p + t.forward * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var plane in planes)
            {
                Vector3 n = plane.normal, e = bounds.extents;
                float r = e.x * Mathf.Abs(n.x) + e.y * Mathf.Abs(n.y) + e.z * Mathf.Abs(n.z);
                if (plane.GetDistanceToPoint(bounds.center) + r < 0) return false;
            }
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
        public Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0f)); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float startSpeed = 5f;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>An animation event: `time` seconds into the clip that `trigger` starts, the object gets the
    /// message functionName (the clip's events in the controller asset, which the host fills in).</summary>
    [System.Serializable]
    public class AnimationEvent
    {
        public string trigger;
        public float time;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
        readonly List<(float due, string function)> pending = new List<(float, string)>();
        static readonly List<Animator> playing = new List<Animator>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            // The trigger starts its clip; events of the clip it leaves that are still to come do not fire.
            pending.Clear();
            foreach (var e in events) if (e.trigger == name && speed > 0f) pending.Add((Time.time + e.time / speed, e.functionName));
            if (pending.Count > 0 && !playing.Contains(this)) playing.Add(this);
        }

        /// <summary>Each frame after Update: sends the animation events that are due (not while disabled).</summary>
        internal static void RunEvents()
        {
            foreach (var a in playing.ToArray())
            {
                if (!a || !a.enabled || !a.gameObject.activeInHierarchy) { if (!a) playing.Remove(a); continue; }
                foreach (var e in a.pending.Where(p => p.due <= Time.time + 1e-4f).ToList())
                {
                    a.pending.Remove(e);
                    a.gameObject.SendMessage(e.function);
                }
                if (a.pending.Count == 0) playing.Remove(a);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Host call: a placeholder clip with a name and a length in seconds.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source has played, in order, for the host to read back.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { if (clip != null) { played.Add(clip); isPlaying = true; } }
        public void PlayOneShot(AudioClip clip) { if (clip != null) played.Add(clip); }
    }
}
