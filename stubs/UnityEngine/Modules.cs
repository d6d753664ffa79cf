// Stand-in for the Unity engine (not available here): time, input, logging, the application,
// 2D physics, audio and UI, with only the members that the game's scripts and its host call.
// Sound is not played and nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// <summary>
        /// The host holds an axis at a value, as a player holds a key or a stick.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event System.Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public float mass = 1;

        public float drag;

        public float gravityScale = 1;

        public void AddForce(Vector2 force)
        {
            velocity += force * (Time.deltaTime / mass);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject => collider.gameObject;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// A blank clip of lengthSamples ÷ frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and call nothing in it.
    public static class SceneManager
    {
    }
}
