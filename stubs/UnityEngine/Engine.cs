// Stand-in for the Unity engine's frame loop and its static services (Time, Input, PlayerPrefs,
// Debug, Application, SceneManager), written for this project so its scripts run without Unity.
// Engine.Frame is the call a host makes to run one frame; Engine.Reset clears the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        internal static string pendingScene;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// One frame of the given real length: physics, Start for new behaviours, Update, due
        /// Invokes, animation events, then pending Destroys and a pending scene load.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            Physics2D.Step(Time.deltaTime);
            List<MonoBehaviour> scripts = All<MonoBehaviour>();
            foreach (MonoBehaviour b in scripts.Where(b => b.live && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.live && b.started))
            {
                Call(b, "Update");
            }
            foreach (MonoBehaviour b in All<MonoBehaviour>())
            {
                b.RunInvokes();
            }
            foreach (Animator a in All<Animator>().Where(a => a.live))
            {
                a.Step();
            }
            foreach (GameObject g in pendingDestroy.ToList())
            {
                DestroyNow(g);
            }
            pendingDestroy.Clear();
            if (pendingScene != null)
            {
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                {
                    DestroyNow(g);
                }
                SceneManager.active = pendingScene;
                pendingScene = null;
            }
        }

        /// <summary>Takes a hierarchy out of the world, as a prefab asset is: only its clones take part.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.transform.All())
            {
                objects.Remove(t.gameObject);
            }
            return root;
        }

        /// <summary>Destroys every object and clears time, input, preferences and the scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(g);
            }
            pendingDestroy.Clear();
            pendingScene = null;
            SceneManager.active = "";
            Time.time = Time.deltaTime = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Input.keys.Clear();
            Input.mousePosition = Vector3.zero;
            Input.touches = new Touch[0];
            Application.openedURL = null;
            Application.quitCalled = false;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Every component of the type in the world, taken before callers add or remove any.</summary>
        internal static List<T> All<T>() => objects.SelectMany(g => g.components.OfType<T>()).ToList();

        static void DestroyNow(GameObject root)
        {
            if (!root)
            {
                return;
            }
            root.transform.parent = null;
            foreach (Transform t in root.transform.All().ToList())
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is MonoBehaviour b && b.live)
                    {
                        Call(b, "OnDisable");
                    }
                    c.destroyed = true;
                }
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Calls a script's method by name, as Unity's messages do, passing arg when it takes one.</summary>
        internal static void Call(object target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                methods[key] = m;
            }
            try
            {
                m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        /// <summary>Scaled: timeScale 0 freezes game time and Invokes. unscaledTime runs on regardless.</summary>
        public static float deltaTime, time, unscaledTime, timeScale = 1;
    }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Set by the host: held keys, the mouse and the touches.</summary>
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static void DeleteAll() => values.Clear();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Quit and OpenURL are logged and remembered for the host.</summary>
    public static class Application
    {
        public static string openedURL;
        public static bool quitCalled;

        public static void Quit()
        {
            quitCalled = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Debug.Log("Application.OpenURL " + url);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>LoadScene takes effect at the end of the frame; the host builds the new scene's objects.</summary>
    public static class SceneManager
    {
        internal static string active = "";
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
