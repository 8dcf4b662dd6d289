// Stand-in for the Unity engine: components that keep their values only (no rendering, audio or
// physics simulation), time, input and the device, and contacts reported by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 0.5625f;

        // The active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field shared by whoever reads it; in Unity, reading Renderer.material gives this
        /// renderer its own copy of the material.
        /// </summary>
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            // Triggers pile up here and are never consumed, while Unity resets a trigger once a
            // transition uses it.
            triggers.Add(name);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; internal set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    // No gravity and no contact detection; a Dynamic body moves by its velocity each frame.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public RigidbodyType2D bodyType;

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        /// <summary>
        /// The mode is ignored: Force acts like Impulse and changes velocity by force over mass at
        /// once, whereas Unity's Force mode spreads it over the physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity = velocity + force * (1f / mass);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    // The host reports contacts; the engine tells both objects, as it would.
    public static class Physics2D
    {
        public static void Touch(GameObject a, GameObject b)
        {
            Contact(a, b, true);
        }

        public static void Part(GameObject a, GameObject b)
        {
            Contact(a, b, false);
        }

        static void Contact(GameObject a, GameObject b, bool start)
        {
            Collider2D ca = a.GetComponent<Collider2D>();
            Collider2D cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy)
            {
                return;
            }
            bool trigger = ca.isTrigger || cb.isTrigger;
            // Only enter messages and trigger exits go out: a solid pair gets no OnCollisionExit2D
            // on Part, and no Rigidbody2D is needed on either object, unlike Unity.
            foreach (var (self, other) in new[] { (a, cb), (b, ca) })
            {
                foreach (MonoBehaviour mb in self.components.OfType<MonoBehaviour>().ToList())
                {
                    if (trigger)
                    {
                        Engine.Call(mb, start ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
                    }
                    else if (start)
                    {
                        Engine.Call(mb, "OnCollisionEnter2D", new Collision2D(other.gameObject));
                    }
                }
            }
        }
    }

    public enum KeyCode { None }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1f;

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            timeScale = 1f;
        }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // Set by the host for the next frame; cleared at the end of it.
    public static class Input
    {
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly List<Touch> touches = new List<Touch>();

        public static void PressMouseButton(int button)
        {
            buttonsDown.Add(button);
        }

        /// <summary>
        /// Touches do not also count as mouse button 0, though Unity by default reports them as
        /// mouse input.
        /// </summary>
        public static void AddTouch(Touch touch)
        {
            touches.Add(touch);
        }

        internal static void Clear()
        {
            buttonsDown.Clear();
            touches.Clear();
        }

        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }
}
