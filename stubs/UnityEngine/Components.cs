// Stand-in for Unity's built-in components and assets kept as plain state (animation, audio, rendering, gizmos).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed = 1f;
        /// <summary>Name of the state playing; the host or Play sets it.</summary>
        public string currentState = "";
        /// <summary>
        /// Never advanced over time in this stub. In Unity it grows as the state plays.
        /// </summary>
        public float normalizedTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// Triggers are dropped in this stub. In Unity a trigger stays set until a transition uses
        /// it or ResetTrigger clears it.
        /// </summary>
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            currentState = stateName;
            this.normalizedTime = normalizedTime;
        }
        /// <summary>
        /// Switches at once with no blend, unlike Unity.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) => Play(stateName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState, normalizedTime);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }

        public float normalizedTime { get; }
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public bool isPlaying { get; private set; }
        /// <summary>Name of the clip last played.</summary>
        public string playingClip { get; private set; }

        public bool Play() => Play(clip != null ? clip.name : "");
        /// <summary>
        /// Plays and returns true for any name here, and isPlaying stays true until Stop. Unity
        /// returns false for a missing clip and stops playing when the clip ends.
        /// </summary>
        public bool Play(string animation)
        {
            isPlaying = true;
            playingClip = animation;
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [NonSerialized] internal bool awoken;

        public AudioClip clip;
        public float volume = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        /// <summary>
        /// Plays nothing in this stub, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : Color.white;
        public void SetColor(string propertyName, Color c) => colors[propertyName] = c;
    }

    public class Renderer : Component
    {
        Material mat;
        [NonSerialized] bool ownsMat;

        public bool enabled = true;
        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get { if (!ownsMat) { mat = new Material(mat); ownsMat = true; } return mat; }
            set { mat = value; ownsMat = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Pixels are not stored in this stub, unlike Unity.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Rect textureRect;
        public Texture2D texture;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class Gizmos
    {
        public struct Call
        {
            public string kind;
            public Vector3 from, to;
            public float radius;
            public Color color;
        }

        /// <summary>Every draw call since Engine.Reset, in order.</summary>
        public static readonly List<Call> Calls = new List<Call>();
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) => Calls.Add(new Call { kind = "Line", from = from, to = to, color = color });
        public static void DrawSphere(Vector3 center, float radius) => Calls.Add(new Call { kind = "Sphere", from = center, to = center, radius = radius, color = color });
    }
}
