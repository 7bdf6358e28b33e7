// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the host
// program, which is not rebuilt. It holds only the members that the game's scripts, the example host
// and the tests call, with the engine behaviour that the scripts' comments rely on. Engine.Step runs one
// frame; nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Scaled seconds since the program began; WaitForSeconds counts against it.
        internal static double time;

        // One frame: Start for behaviours not yet started, Update for each running behaviour, then the
        // coroutines whose wait is over.
        public static void Step()
        {
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.runs && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.runs)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // Coroutines resume here even while their object is inactive; Unity stops a
                // behaviour's coroutines when its object is deactivated.
                if (GameObject.all.Contains(behaviour.gameObject))
                {
                    behaviour.Resume();
                }
            }
            Input.pressedKeys.Clear();
            Input.pressedButtons.Clear();
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy has only a Transform, unlike Unity, which clones every component and child
            // of the original.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal happens at once, and only for GameObjects, so a destroyed component stays;
            // Unity destroys either kind, after the current update.
            GameObject.all.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Inactive objects are found too, and an undefined tag gives null here; Unity finds only
        /// active objects and throws on a tag that is not defined.
        /// </summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(o => o.tag == tag);
        }

        // The host delivers OnTriggerEnter and OnCollisionEnter this way.
        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour answers is ignored here; Unity's default option logs an
            // error when there is no receiver.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly List<(IEnumerator routine, double resumeAt)> waiting = new List<(IEnumerator, double)>();
        internal bool started;

        internal bool runs
        {
            get { return enabled && gameObject.activeSelf && GameObject.all.Contains(gameObject); }
        }

        internal object Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, Methods);
            return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // The body runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                // Any yield other than WaitForSeconds counts as no wait, so a routine started in
                // Update resumes in the same frame's Resume pass, where Unity would wait for the
                // next frame.
                waiting.Add((routine, Engine.time + (wait == null ? 0 : wait.seconds)));
            }
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Call(methodName));
        }

        internal void Resume()
        {
            foreach ((IEnumerator routine, double resumeAt) entry in waiting.ToList())
            {
                if (Engine.time >= entry.resumeAt)
                {
                    waiting.Remove(entry);
                    StartCoroutine(entry.routine);
                }
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
        }

        // Degrees about the object's own axes.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Z first, then X, then Y, as the engine turns Euler angles.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(new Vector3(0, 0, 1), z);
        }

        static Quaternion Turn(Vector3 axis, float degrees)
        {
            double half = degrees * Math.PI / 360;
            Vector3 v = axis * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        // A unit mass: the force is added to the velocity, and only while the body is not kinematic.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                // Unity's default force mode scales the force by mass and the physics time step;
                // here, also, velocity never changes on its own, with no gravity or drag.
                velocity = velocity + force;
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public readonly GameObject gameObject;

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        string playing;

        public void Play(string animation)
        {
            playing = animation;
        }

        public void Stop(string animation)
        {
            if (playing == animation)
            {
                playing = null;
            }
        }

        public bool IsPlaying(string animation)
        {
            return playing == animation;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    // There is no sound device: nothing is played.
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Material : Object
    {
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        // A fixed 60 frames a second.
        public static float deltaTime
        {
            get { return timeScale / 60f; }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    // Answers what the host pressed for the frame; keys and buttons last one frame.
    public static class Input
    {
        public static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        public static readonly HashSet<string> pressedButtons = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressedKeys.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return pressedButtons.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set reads 0 here; Unity throws for an axis that is not set
            // up.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string openedURL;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("open " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // The old scene's objects are gone; the host builds the new scene when sceneLoaded is raised.
        public static void LoadScene(string sceneName)
        {
            // The load finishes within this call here, while in Unity it completes in a later
            // frame.
            GameObject.all.Clear();
            active.name = sceneName;
            if (sceneLoaded != null)
            {
                sceneLoaded(active, LoadSceneMode.Single);
            }
        }
    }
}
