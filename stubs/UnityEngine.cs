/*A stand-in for the Unity engine, which cannot run here: only what src/ and example/ call, and the
engine's part of a frame (Engine). No rendering and no collision detection: the host delivers collisions.*/
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }
    public enum ForceMode { Acceleration }
    public enum KeyCode { A, D, LeftArrow, RightArrow }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
    }

    public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

    public static class Time { public static float deltaTime, fixedDeltaTime; }

    public static class Random
    {
        static System.Random m_random = new System.Random();
        public static int Range(int min, int max) { return m_random.Next(min, max); }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> m_held = new HashSet<KeyCode>(), m_lastHeld = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return m_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return m_held.Contains(key) && !m_lastHeld.Contains(key); }
    }

    public class Object
    {
        /*a new object with the original's name and tag; components are not copied*/
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public Transform transform;
        internal List<Component> m_components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake as soon as a component is added to an active object, but this stub
            // runs it only in Engine.Load.
            T component = new T { gameObject = this };
            m_components.Add(component);
            return component;
        }
        public T GetComponent<T>() where T : Component { return m_components.OfType<T>().FirstOrDefault(); }
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
    }

    public class Transform : Component { public Vector3 position, localScale = new Vector3(1, 1, 1); }
    public class Collider : Component { }
    public class Collision { public Collider collider; }

    public class MonoBehaviour : Component
    {
        /*callbacks are private methods found by name*/
        internal void Call(string methodName, params object[] args)
        {
            // A missing method is skipped silently here, whereas Unity's SendMessage by default
            // logs an error when no component has the method.
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        bool m_asleep;

        /*a force acts over one fixed physics step; nothing turns, so relative is world*/
        public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity = velocity + force * Time.fixedDeltaTime; }
        public void Sleep() { velocity = Vector3.zero; m_asleep = true; }
        public void WakeUp() { m_asleep = false; }

        /// <summary>
        /// Unity steps physics in fixed steps of fixedDeltaTime, sometimes several or none in a
        /// frame, while this stub does exactly one step per Frame, lasting deltaTime.
        /// </summary>
        internal void Step()
        {
            if (m_asleep)
                return;
            transform.position = transform.position + velocity * Time.deltaTime;
            velocity = velocity * (1 - drag * Time.deltaTime);
        }
    }

    /*the engine's part: Awake then Start on the loaded scene, then each frame Update and a physics step*/
    public static class Engine
    {
        static List<Component> m_scene;

        public static void Load(params GameObject[] objects)
        {
            m_scene = objects.SelectMany(o => o.m_components).ToList();
            CallAll("Awake");
            CallAll("Start");
        }

        public static void Frame(float deltaTime, IEnumerable<KeyCode> heldKeys)
        {
            Time.deltaTime = deltaTime;
            Input.m_lastHeld = Input.m_held;
            Input.m_held = new HashSet<KeyCode>(heldKeys);
            CallAll("Update");
            foreach (Rigidbody body in m_scene.OfType<Rigidbody>())
                body.Step();
        }

        static void CallAll(string methodName)
        {
            // Unity stops calling Update on components of an inactive object, but this stub calls
            // them whatever activeSelf says.
            foreach (MonoBehaviour behaviour in m_scene.OfType<MonoBehaviour>())
                behaviour.Call(methodName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Button : Component { }
    public class RawImage : Component { }
}
