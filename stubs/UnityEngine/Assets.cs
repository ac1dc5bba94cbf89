// Stand-in for Unity's assets and state-only components: textures with real pixels, sprites,
// materials, shaders, audio (state only, nothing is heard), animators, legacy Animation,
// particle systems and emitters, renderers and CanvasGroup, written from Unity's documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Clamp;
    }

    /// <summary>A texture with real pixels. Out-of-range coordinates of GetPixel and SetPixel
    /// clamp to the edge, as with the Clamp wrap mode.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        int w, h;
        /// <summary>How many times Apply has uploaded the pixels.</summary>
        public int appliedCount { get; private set; }
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width; h = height; format = textureFormat;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
        }
        public override int width { get { return w; } set { } }
        public override int height { get { return h; } set { } }

        /// <summary>
        /// Coordinates clamp whatever wrapMode is set; in Unity, GetPixel and SetPixel follow the
        /// wrap mode, so Repeat would wrap instead. On a 2×2 texture, (5, -1) reads pixel (1, 0).
        /// </summary>
        int Index(int x, int y)
        {
            x = x < 0 ? 0 : x >= w ? w - 1 : x;
            y = y < 0 ? 0 : y >= h ? h - 1 : y;
            return y * w + x;
        }
        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        /// <summary>
        /// Apply only counts calls here; Unity uploads the pixels to the GPU.
        /// </summary>
        public void Apply() { appliedCount++; }
        public void Apply(bool updateMipmaps) { Apply(); }
        protected override Object CloneAsset()
        {
            var copy = (Texture2D)MemberwiseClone();
            copy.pixels = (Color[])pixels.Clone();
            return copy;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        /// <summary>
        /// The bounds are always centred on the origin, whatever the pivot, while Unity offsets
        /// them by the pivot, so the two agree only for a centred pivot. A 2×2 rect at 100 pixels
        /// per unit gives a size of 0.02 × 0.02.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = Create(texture, rect, pivot);
            s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name yields a shader, made once and then reused; Unity's Shader.Find returns
            // null for a shader it doesn't have.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Texture GetTexture(string name) { return props.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetTexture(string name, Texture value) { props[name] = value; }
        public Vector2 GetTextureOffset(string name) { return props.TryGetValue(name + "_Offset", out object v) ? (Vector2)v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { props[name + "_Offset"] = value; }
        public float GetFloat(string name) { return props.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetFloat(string name, float value) { props[name] = value; }
        protected override Object CloneAsset() { return new Material(this); }
    }

    public class Mesh : Object { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;
        public bool enabled { get; set; } = true;
        /// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (shared == null) shared = new Material(Shader.Find("Standard"));
                if (!instanced) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        /// <summary>World bounds: the unit quad or cube scaled by the transform.</summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale, size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), 0));
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency };
        }
    }

    /// <summary>Audio state only: what is playing and for how long, in scaled time.</summary>
    public class AudioSource : Behaviour
    {
        float playStart = -1, pausedAt = -1;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        /// <summary>Every clip started on this source, in order (Play and PlayOneShot).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying
        {
            get
            {
                if (playStart < 0 || pausedAt >= 0 || clip == null) return false;
                return loop || Time.time - playStart < clip.length;
            }
        }
        /// <summary>
        /// Setting time here also marks the source as started, so with a clip set, isPlaying can
        /// turn true without Play; in Unity, setting time does not start playback.
        /// </summary>
        public float time { get { return playStart < 0 ? 0 : Time.time - playStart; } set { playStart = Time.time - value; } }
        public void Play() { playStart = Time.time; pausedAt = -1; played.Add(clip); }
        /// <summary>
        /// PlayOneShot only records the clip and leaves isPlaying as it was; in Unity the one-shot
        /// sounds and isPlaying is true while it does.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
        public void Stop() { playStart = -1; pausedAt = -1; }
        public void Pause() { if (playStart >= 0 && pausedAt < 0) pausedAt = Time.time; }
        public void UnPause()
        {
            if (pausedAt < 0) return;
            playStart += Time.time - pausedAt;
            pausedAt = -1;
        }
    }

    /// <summary>The controller's clips. A state is taken to be named as its clip, and a trigger
    /// enters the state of the same name when there is one.</summary>
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>A call to the object's scripts at a time in a clip.</summary>
    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }


    /// <summary>Animator parameters and the state last asked for; no animation is evaluated.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Triggers set and not yet reset, and every trigger ever set, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        public readonly List<string> history = new List<string>();
        public string currentState { get; private set; } = "";
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        AnimationClip clip;
        float clipTime;
        int nextEvent;
        /// <summary>
        /// The trigger enters its state at once, within this call, when a clip of that name exists;
        /// Unity moves between states on its next update, following the controller's transitions.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); history.Add(name); Enter(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; history.Add(name + "=" + value); }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>
        /// layer and normalizedTime are ignored here, and the state name is kept even when no clip
        /// has that name; Unity starts the state at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentState = stateName;
            history.Add("Play " + stateName);
            Enter(stateName);
        }
        void Enter(string state)
        {
            AnimationClip found = null;
            foreach (AnimationClip c in runtimeAnimatorController?.animationClips ?? new AnimationClip[0])
                if (c != null && c.name == state) found = c;
            if (found == null) return;
            currentState = state;
            clip = found; clipTime = 0; nextEvent = 0;
        }
        /// <summary>Advances the playing clip and sends its events that fall due, in order.</summary>
        internal void Tick(float dt)
        {
            if (clip == null) return;
            clipTime += dt * speed;
            AnimationClip playing = clip;
            // Events due by the new clip time go out in order; if one of them enters another
            // state, the loop stops and the rest of the old clip's events are not sent. With
            // events at 0.2 and 0.5, Tick(0.6) fires both.
            while (clip == playing && nextEvent < playing.events.Length && playing.events[nextEvent].time <= clipTime)
            {
                AnimationEvent e = playing.events[nextEvent++];
                object arg = (object)e.objectReferenceParameter ?? e.stringParameter;
                if (!Runtime.Deliver(gameObject, e.functionName, arg))
                    Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' has no receiver!");
            }
            // Clips never loop in this stub: one that reaches its length stops and sends no more
            // events, while Unity replays a looping clip and its events every cycle.
            if (clip == playing && clipTime >= playing.length) clip = null;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt)
        {
            var list = new List<AnimationEvent>(events) { evt };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            events = list.ToArray();
        }
    }

    /// <summary>Legacy Animation: which clip plays and since when; a clip lasts its length.</summary>
    public class Animation : Behaviour
    {
        float started = -1;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public string playing { get; private set; }
        public readonly List<string> history = new List<string>();
        public bool isPlaying
        {
            // Only Loop counts as endless, and the length is that of the default clip even when
            // another name was played.
            get { return started >= 0 && (wrapMode == WrapMode.Loop || Time.time - started < (clip != null ? clip.length : 1f)); }
        }
        public bool Play() { return Play(clip != null ? clip.name : ""); }
        /// <summary>
        /// Always returns true, even for a name with no clip; Unity's Play returns false when the
        /// clip can't be played.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation; started = Time.time; history.Add(animation);
            return true;
        }
        public void Stop() { started = -1; }
        public void Stop(string name) { if (playing == name) started = -1; }
    }

    /// <summary>Particle system state: playing or not, emission settings.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public int emitted { get; private set; }
        [Obsolete("maxParticles property is deprecated. Use main.maxParticles instead.")]
        public int maxParticles { get { return main.maxParticles; } set { MainModule m = main; m.maxParticles = value; } }
        [Obsolete("startColor property is deprecated. Use main.startColor instead.")]
        public Color startColor { get { return main.startColor; } set { MainModule m = main; m.startColor = value; } }
        [Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get { return emission.enabled; } set { EmissionModule e = emission; e.enabled = value; } }
        internal int maxCount = 1000;
        internal Color color = Color.white;
        internal bool emitting = true;
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        /// <summary>
        /// Play only sets a flag. Particles appear only through Emit, capped at maxParticles: with
        /// the default 1000, Emit(600) twice leaves 1000 particles while emitted counts 1200.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Clear(bool withChildren) { Clear(); }
        public void Emit(int count) { emitted += count; particleCount = Math.Min(maxCount, particleCount + count); }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public int maxParticles { get { return ps.maxCount; } set { ps.maxCount = value; } }
            public Color startColor { get { return ps.color; } set { ps.color = value; } }
            /// <summary>
            /// loop lives in the struct copy that main returns, so a value set through ps.main is
            /// lost and reads give false; in Unity, main.loop writes to the particle system.
            /// </summary>
            public bool loop { get; set; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
        }
    }

    /// <summary>Legacy particle emitter (removed from later Unity versions): emit on or off.</summary>
    [Obsolete("This component is part of the legacy particle system.")]
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
        public void Emit(int count) { particleCount += count; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
