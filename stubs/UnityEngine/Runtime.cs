// Stand-in for the Unity engine: time, input, logging, attributes, and the host's part that a player or a scene
// load would play: one frame at a time, key presses, serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;

        public static float deltaTime { get; internal set; }

        public static float time => (float)Now;
    }

    public enum KeyCode
    {
        A,
        D,
        E,
        F,
        Q,
        R,
        S,
        Z
    }

    public static class Input
    {
        internal static HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> Pending = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key);
    }

    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>
        /// Where the game keeps its files; the host may point it elsewhere.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// The host's part: runs frames over the objects of the scene, delivers key presses and sets serialized fields.
    /// A script's exception is logged, as the engine does, and the frame goes on.
    /// </summary>
    public static class Host
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<IEnumerator> Coroutines = new List<IEnumerator>();

        /// <summary>
        /// One frame: advances the time, calls Start once, then FixedUpdate and Update on the enabled behaviours of
        /// active objects, then steps the coroutines.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.Now += deltaTime;
            Input.Pressed = Input.Pending;
            Input.Pending = new HashSet<KeyCode>();
            var running = Objects.Where(o => o.activeSelf).SelectMany(o => o.Components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (var behaviour in running.Where(b => !b.Started))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in running)
            {
                Call(behaviour, "FixedUpdate");
            }
            foreach (var behaviour in running)
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in Coroutines.ToArray())
            {
                if (!Step(routine))
                {
                    Coroutines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// The key reads as pressed down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Pending.Add(key);
        }

        /// <summary>
        /// Sets a field by name, private or inherited ones included, as loading a scene does.
        /// </summary>
        public static T SetField<T>(T target, string fieldName, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(fieldName, Members);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        /// <summary>
        /// Loads an empty scene: every object goes but those kept by DontDestroyOnLoad.
        /// </summary>
        public static void Clear()
        {
            Objects.RemoveAll(o => !o.KeptOnLoad);
        }

        internal static void Wake(Component component)
        {
            if (!component.Awoken)
            {
                component.Awoken = true;
                Call(component, "Awake");
            }
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (Step(routine))
            {
                Coroutines.Add(routine);
            }
        }

        /// <summary>
        /// Calls the method of that name and parameter count, private or inherited, if there is one.
        /// </summary>
        internal static bool Call(object target, string methodName, params object[] arguments)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethods(Members).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(target, arguments);
                    }
                    catch (TargetInvocationException exception)
                    {
                        Debug.LogException(exception.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }

        private static bool Step(IEnumerator routine)
        {
            if (routine.Current is WWW www && !www.isDone)
            {
                return true;
            }
            try
            {
                return routine.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                return false;
            }
        }
    }
}
