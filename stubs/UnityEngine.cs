// A plain stand-in for the Unity engine, which can't run here: only the members that the scripts
// in src/ call, plus what the engine's part needs (making objects, Start, frames). No Update,
// physics or rendering. World position and euler angles are the parent's world values plus the
// local ones: translation only, no rotation or scale of the parent is applied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public int layer;

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.unstarted.Add(behaviour);
            }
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

        /// <summary>The first active object of that name, else null.</summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(gameObject => gameObject.activeSelf && gameObject.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting it keeps the local values.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        Vector3 parentPosition => parent == null ? Vector3.zero : parent.position;

        Vector3 parentEulerAngles => parent == null ? Vector3.zero : parent.eulerAngles;

        public Vector3 position
        {
            get => parentPosition + localPosition;
            set => localPosition = value - parentPosition;
        }

        public Vector3 eulerAngles
        {
            get => parentEulerAngles + localEulerAngles;
            set => localEulerAngles = value - parentEulerAngles;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name, else null.</summary>
        public Transform FindChild(string name)
        {
            return children.Find(child => child.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield; frames resume it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }

        /// <summary>Stops that very enumerator only.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.Remove(routine);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Camera : Component
    {
        public float depth;
        public int cullingMask = -1;
    }

    public class Texture2D
    {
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>The engine's loop: Start and coroutines, one frame at a time.</summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        // Each running coroutine with the time from which it may go on.
        internal static readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();

        internal static void Resume(IEnumerator routine)
        {
            routines.Remove(routine);
            if (routine.MoveNext())
            {
                routines[routine] = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            }
        }

        /// <summary>
        /// Plays one frame of the given length: Start on each MonoBehaviour added since the last
        /// frame, then each coroutine whose wait is over. Returns whether any coroutine still runs.
        /// </summary>
        public static bool Frame(float seconds)
        {
            MonoBehaviour[] starting = unstarted.ToArray();
            unstarted.Clear();
            foreach (MonoBehaviour behaviour in starting)
            {
                behaviour.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
            Time.time += seconds;
            foreach (IEnumerator routine in routines.Where(routine => routine.Value <= Time.time).Select(routine => routine.Key).ToArray())
            {
                // A routine resumed before it may have stopped this one.
                if (routines.ContainsKey(routine))
                {
                    Resume(routine);
                }
            }
            return routines.Count > 0;
        }

        /// <summary>Empties the world, as loading a new scene does.</summary>
        public static void NewScene()
        {
            GameObject.all.Clear();
            unstarted.Clear();
            routines.Clear();
            Time.time = 0;
        }
    }
}
