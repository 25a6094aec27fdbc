// Stand-in for the Unity engine (not rebuilt): the scene, its frames and the messages Unity sends
// to scripts by name, and Player, the small API through which the host drives it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static List<Component> s_Components = new List<Component>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static int s_AssetDepth;

        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static void Register(Component component, bool wake = true)
        {
            s_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                s_Behaviours.Add(behaviour);
                if (wake && component.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.m_Destroyed)
            {
                return;
            }
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.m_Destroyed)
            {
                Send(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// An object has just become active in the hierarchy: its scripts and those of its active
        /// children wake.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Collider2D)
                {
                    ((Collider2D)c).m_Activations++;
                }
                if (c is MonoBehaviour)
                {
                    Wake((MonoBehaviour)c);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Activate(child);
                }
            }
        }

        internal static bool Send(Object target, string message, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + message + ":" + args.Length;
            MethodInfo method;
            if (!s_Methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                s_Methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity catches an exception thrown by a message such as Update, logs it and goes
                // on with the other scripts. This stub rethrows it with its original stack, so it
                // leaves the whole frame and reaches the host.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (IsLive(behaviour))
                {
                    Send(behaviour, message, args);
                }
            }
        }

        internal static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Advances by the frame's step rather than by wall-clock time as in Unity.
            Time.realtimeSinceStartup += deltaTime;
            Player.s_Frames++;

            Player.s_FixedTime += deltaTime;
            while (Player.s_FixedTime >= Physics2D.FixedStep - 1e-5f)
            {
                Player.s_FixedTime -= Physics2D.FixedStep;
                Time.deltaTime = Physics2D.FixedStep;
                // A script that woke since the last frame gets FixedUpdate here before Start,
                // which runs below; Unity calls Start before any FixedUpdate or Update of that
                // script.
                SendToAll("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = deltaTime;

            MonoBehaviour[] behaviours = s_Behaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsLive(behaviour) && !behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsLive(behaviour) && behaviour.m_Started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsLive(behaviour) && behaviour.m_Started)
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            Input.s_Pressed = KeyCode.None;
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }
    }

    /// <summary>
    /// The host's part: what the device and the player do to the running game.
    /// </summary>
    public static class Player
    {
        public const int FramesPerSecond = 30;

        static List<Action> s_ResetActions = new List<Action>();
        static bool s_Paused;
        internal static float s_FixedTime;

        static double s_Clock = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        internal static long s_Frames;
        static double s_Away;

        /// <summary>
        /// The device clock in Unix seconds; it runs with the frames and with idle time.
        /// </summary>
        public static double unixTime
        {
            get { return s_Clock + s_Frames / (double)FramesPerSecond + s_Away; }
            set
            {
                s_Clock = value;
                s_Frames = 0;
                s_Away = 0;
            }
        }

        /// <summary>
        /// Called by a singleton or a static cache that must forget itself when the engine resets.
        /// </summary>
        public static void RegisterReset(Action action)
        {
            s_ResetActions.Add(action);
        }

        /// <summary>
        /// Empties the scene and forgets every singleton; the data folder stays for the next start,
        /// and the device clock goes on from its next whole second.
        /// </summary>
        public static void Reset(string dataPath)
        {
            foreach (Component c in Scene.s_Components)
            {
                c.m_Destroyed = true;
                c.gameObject.m_Destroyed = true;
            }
            Scene.s_Components.Clear();
            Scene.s_Behaviours.Clear();
            foreach (Action action in s_ResetActions.ToArray())
            {
                action();
            }
            unixTime = Math.Ceiling(unixTime);
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Time.deltaTime = 0;
            s_FixedTime = 0;
            s_Paused = false;
            Input.s_Pressed = KeyCode.None;
            Physics2D.gravity = new Vector2(0, -9.81f);
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
        }

        /// <summary>
        /// Runs the frames of the given seconds; in the background no frames run and time just
        /// passes.
        /// </summary>
        public static void Run(float seconds)
        {
            if (s_Paused)
            {
                Idle(seconds);
                return;
            }
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames; i++)
            {
                Scene.Frame(1f / FramesPerSecond);
            }
        }

        public static void Idle(float seconds)
        {
            Time.realtimeSinceStartup += seconds;
            s_Away += seconds;
        }

        public static void Pause()
        {
            if (!s_Paused)
            {
                Scene.SendToAll("OnApplicationPause", true);
                s_Paused = true;
            }
        }

        public static void Resume()
        {
            if (s_Paused)
            {
                s_Paused = false;
                Scene.SendToAll("OnApplicationPause", false);
            }
        }

        public static void Quit()
        {
            Pause();
            Scene.SendToAll("OnApplicationQuit");
        }

        /// <summary>
        /// The key counts as pressed during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_Pressed = key;
        }

        /// <summary>
        /// Sends a message such as OnMouseUp to each script of the object; false when none
        /// answers it.
        /// </summary>
        public static bool SendMessage(GameObject go, string message, params object[] args)
        {
            bool answered = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && Scene.Send(c, message, args))
                {
                    answered = true;
                }
            }
            return answered;
        }
    }
}
