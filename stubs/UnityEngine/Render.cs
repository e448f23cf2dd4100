// Stand-in for the Unity engine: camera projection, renderers and materials, blank textures and
// sprites, Gizmos that draw nothing, the Animator with the events of its clips, and AudioSource
// without sound. Unity cannot run here, so this plain library takes its place.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, whereas Unity reports the size of the screen or
        /// target texture the camera renders to; WorldToScreenPoint and ScreenPointToRay both
        /// project with these numbers.
        /// </summary>
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        // The enabled camera tagged MainCamera.
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        float Focal => pixelHeight / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(p.z) < 1e-6f) p.z = 1e-6f;
            return new Vector3(pixelWidth / 2f + p.x / p.z * Focal, pixelHeight / 2f + p.y / p.z * Focal, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x - pixelWidth / 2f) / Focal, (position.y - pixelHeight / 2f) / Focal, 1);
            Vector3 dir = (transform.rotation * local).normalized;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_SharedMaterial;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_SharedMaterial; set => m_SharedMaterial = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// This stub always gives a new Shader carrying the name, even for a name no shader has;
        /// Unity returns null when it finds no shader of that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    // Keeps named properties that can be read back; color is the main colour _BaseColor.
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { name = shader?.name ?? ""; }

        public Color color { get => GetColor("_BaseColor"); set => SetColor("_BaseColor", value); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public IEnumerable<KeyValuePair<string, Color>> colorProperties => colors;
        public IEnumerable<KeyValuePair<string, float>> floatProperties => floats;

        internal override Object CloneSelf()
        {
            var copy = (Material)MemberwiseClone();
            copy.destroyed = false;
            copy.colors = new Dictionary<string, Color>(colors);
            copy.floats = new Dictionary<string, float>(floats);
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Texture : Object { }
    /// <summary>
    /// Width and height are ignored here; in Unity the texture is created at that size.
    /// </summary>
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// This stub drops rect and pivot; Unity's sprite takes that part of the texture and uses
        /// that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationEvent[] events => m_Events.ToArray();
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
    }

    // Plays a clip after its trigger is set, its bool turns true, or (for the clip with no
    // parameter) the Animator is enabled; each of the clip's events calls its method by name on
    // this GameObject when the clip reaches its time.
    public class Animator : Behaviour
    {
        [Serializable]
        class Binding
        {
            [SerializeField] internal string parameter;
            [SerializeField] internal AnimationClip clip;
            public override string ToString() => $"{parameter ?? "(enabled)"}: {clip.length}s";
        }

        [SerializeField] List<Binding> m_Clips = new List<Binding>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        Binding playing;
        float playTime;

        public void AddClip(string parameter, AnimationClip clip) => m_Clips.Add(new Binding { parameter = parameter, clip = clip });

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value)
        {
            bool before = GetBool(name);
            bools[name] = value;
            if (value && !before) Play(name);
        }

        // A trigger stays set until the Animator takes it: when no clip of it plays, or when its clip ends.
        public void SetTrigger(string name) => triggers.Add(name);

        /// <summary>
        /// layerIndex is ignored here, and with no clip playing normalizedTime is 1; Unity reads
        /// the current state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = playing == null ? 1f : playTime / playing.clip.length };

        internal override void OnEnabledChanged() { if (enabled) Play(null); }

        void Play(string parameter)
        {
            var b = m_Clips.FirstOrDefault(c => c.parameter == parameter);
            if (b == null) return;
            playing = b;
            playTime = 0;
        }

        internal void Step(float dt)
        {
            foreach (var t in triggers.ToList())
                if (playing?.parameter != t && m_Clips.Any(c => c.parameter == t)) { triggers.Remove(t); Play(t); break; }
            if (playing == null) return;
            var clip = playing;
            float from = playTime, to = playTime + dt;
            bool ends = to >= clip.clip.length;
            foreach (var e in clip.clip.events.Where(e => e.time >= from && (e.time < to || ends)))
            {
                if (!enabled || playing != clip) return;
                gameObject.SendMessage(e.functionName, e.floatParameter);
            }
            if (playing != clip) return;
            playTime = to;
            if (!ends) return;
            if (clip.parameter != null && triggers.Remove(clip.parameter)) playTime = 0;
            else playing = null;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
