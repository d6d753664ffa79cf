// Stand-in for the Unity engine (not available here): objects, components and the player loop,
// with only the members that the game's scripts and its host call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity also accepts a component here and removes only that component; this stub casts to
        /// GameObject, so passing a component throws.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.parent = parent;
            foreach (var component in original.components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in original.transform)
            {
                Instantiate(child.gameObject, copy.transform);
            }
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Instantiate(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour script)
            {
                script.stage = 0;
            }
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // 0: new, 1: Awake done, 2: Start done.
        internal int stage;

        // Unity's messages are the script's own methods, private or public, found by name.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity calls OnEnable and OnDisable when this changes; this stub only sets the flag.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// In Unity moving a parent moves its children and position is derived from the local
        /// position; here position is a plain field, so children stay where they are.
        /// </summary>
        public Vector3 position;

        public Quaternion rotation;

        readonly List<Transform> children = new List<Transform>();

        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    /// <summary>
    /// The host's side of the stand-in: what the Unity player does between the scripts' calls.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();

        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Starts the player afresh before a scene loads: every object is removed, and the clock,
        /// the held axes, the pending destroys and the contacts are cleared.
        /// </summary>
        public static void Restart()
        {
            objects.ToList().ForEach(Remove);
            destroys.Clear();
            touching.Clear();
            Input.axes.Clear();
            Time.timeScale = 1;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
        }

        /// <summary>
        /// One frame of Unity's player loop.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime = deltaTime;
            // Unity calls Awake as soon as an active object is instantiated or loaded; this stub
            // defers it to the start of the next Step.
            foreach (var script in Live<MonoBehaviour>().Where(s => s.stage == 0))
            {
                script.stage = 1;
                script.Send("Awake");
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.stage == 1 && s.enabled))
            {
                script.stage = 2;
                script.Send("Start");
            }
            if (Time.timeScale > 0)
            {
                SendToAll("FixedUpdate");
                // Unity pulls bodies down by gravity times gravityScale; this stub never reads
                // gravityScale, so only forces, drag and set velocities move a body.
                foreach (var body in Live<Rigidbody2D>())
                {
                    body.velocity *= 1 / (1 + body.drag * Time.deltaTime);
                    body.transform.position += (Vector3)body.velocity * Time.deltaTime;
                }
                Collide();
            }
            SendToAll("Update");
            foreach (var destroy in destroys.ToList().Where(d => d.time <= Time.time))
            {
                destroys.Remove(destroy);
                Remove(destroy.target);
            }
        }

        static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static void SendToAll(string message)
        {
            foreach (var script in Live<MonoBehaviour>().Where(s => s.stage == 2 && s.enabled))
            {
                script.Send(message);
            }
        }

        static void Collide()
        {
            // Unity sends collision messages only when a Rigidbody2D is involved and pushes the
            // bodies apart; this stub reports any two overlapping box colliders, even those
            // without bodies, and lets them pass through each other.
            var colliders = Live<BoxCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in now)
            {
                Touch(pair, touching.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
            foreach (var pair in touching.Except(now))
            {
                Touch(pair, "OnCollisionExit2D");
            }
            touching = now;
        }

        static void Touch((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            foreach (var script in pair.a.GetComponents<MonoBehaviour>())
            {
                script.Send(message, new Collision2D { collider = pair.b });
            }
            foreach (var script in pair.b.GetComponents<MonoBehaviour>())
            {
                script.Send(message, new Collision2D { collider = pair.a });
            }
        }

        static void Remove(GameObject target)
        {
            target.transform.Cast<Transform>().ToList().ForEach(child => Remove(child.gameObject));
            target.transform.parent = null;
            target.destroyed = true;
            target.components.ForEach(component => component.destroyed = true);
            objects.Remove(target);
        }
    }
}
