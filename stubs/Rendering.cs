// Stands in for Unity's renderers, camera, animator and sound: they keep the state the game sets,
// which Engine.Describe prints; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        [NonSerialized] internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material(string name) { this.name = name; }
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Material material = new Material("Sprites-Default");

        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                // Visibility is a box around Camera.main's view, with half a unit of margin,
                // tested against the object's position only, while Unity reports whether any
                // camera rendered the renderer's bounds.
                if (cam == null || !enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Vector3 away = transform.position - cam.transform.position;
                return Math.Abs(away.x) <= cam.orthographicSize * Camera.Aspect + 0.5f && Math.Abs(away.y) <= cam.orthographicSize + 0.5f;
            }
        }
    }

    public class LineRenderer : Behaviour
    {
        public Material material = new Material("Lightning");
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TrailRenderer : Behaviour
    {
    }

    public struct MinMaxGradient
    {
        public Color color;
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public MinMaxGradient startColor = Color.white;

        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            private readonly ParticleSystem system;
            public MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }
    }

    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920f, ScreenHeight = 1080f, Aspect = ScreenWidth / ScreenHeight;
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        private float UnitsPerPixel => 2f * orthographicSize / ScreenHeight;

        /// <summary>
        /// The camera is taken as orthographic over a fixed 1920x1080 screen, and position.z is
        /// ignored so the result has z 0, while Unity places the point position.z units in front of
        /// the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x - ScreenWidth / 2) * UnitsPerPixel, (position.y - ScreenHeight / 2) * UnitsPerPixel, -transform.position.z);

        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3((position.x - transform.position.x) / UnitsPerPixel + ScreenWidth / 2, (position.y - transform.position.y) / UnitsPerPixel + ScreenHeight / 2, 0);
    }

    // States are given by the host: a length and the animation event sent when a state ends.
    public class Animator : Behaviour
    {
        public Dictionary<string, (float length, string animationEvent)> states = new Dictionary<string, (float, string)>();
        public string defaultState;
        public string state;
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool eventSent;

        public void Play(string stateName)
        {
            if (stateName != state)
            {
                state = stateName;
                stateTime = 0;
                eventSent = false;
            }
        }

        internal void Advance(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }
            if (state == null && defaultState != null)
            {
                Play(defaultState);
            }
            if (state != null && states.TryGetValue(state, out var clip) && !eventSent)
            {
                stateTime += deltaTime;
                if (stateTime >= clip.length && clip.animationEvent != null)
                {
                    eventSent = true;
                    Engine.SendToObject(gameObject, clip.animationEvent);
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// volumeScale is ignored, and each call only appends the clip to played.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => played.Add(clip);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
