// A plain stand-in for the Unity engine, written for this project: the frame loop, time, input, prefs, screen and application.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's one call: runs one frame in Unity's order.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();

        public static void RunFrame()
        {
            SceneManager.Flush();
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started && s.enabled))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            // This stub runs FixedUpdate exactly once per frame, followed by one physics step,
            // unlike Unity, which runs it zero or more times a frame as fixed steps fall due.
            CallEnabled("FixedUpdate");
            Physics2D.Step();
            CallEnabled("Update");
            foreach (Animator animator in Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
            {
                animator.RunClipEvents();
            }
            CallEnabled("LateUpdate");
            Input.EndFrame();
            Time.time += Time.deltaTime;
            foreach (Object obj in destroyed)
            {
                if (obj is GameObject gameObject)
                {
                    Remove(gameObject);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            destroyed.Clear();
            SceneManager.Flush();
        }

        static void CallEnabled(string methodName)
        {
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.started && s.enabled))
            {
                Call(script, methodName, null);
            }
        }

        // the magic methods are private, so they are found by name; an exception is logged and the frame goes on
        internal static void Call(MonoBehaviour script, string methodName, object argument)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (Transform child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes deltaTime at a sixtieth of a second, unlike Unity, where it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { B, R, Return, Escape, Space }

    // The keyboard's stand-in: the host holds buttons, axes and keys before a frame.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldLastFrame = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButton(string buttonName, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(buttonName);
            }
            else
            {
                held.Remove(buttonName);
            }
        }

        public static void SetKey(KeyCode key, bool isHeld) => SetButton("key " + key, isHeld);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void ReleaseAll()
        {
            held.Clear();
            axes.Clear();
        }

        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key " + key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }
    }

    // An in-memory store for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int value ? value : 0;
        public static float GetFloat(string key) => prefs.GetValueOrDefault(key) is float value ? value : 0;
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// In this stub Quit only raises quitting and the run goes on, unlike a Unity player build,
        /// which closes.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum FullScreenMode { Windowed, FullScreenWindow }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public static class Debug
    {
        // a renderer is not rebuilt: rays are not drawn
        public static void DrawRay(Vector3 start, Vector3 direction, Color color = default) { }
    }
}
