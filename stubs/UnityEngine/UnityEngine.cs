// A stand-in for the Unity engine, which is the host of these scripts and is not rebuilt here.
// It holds only the members that the scripts, the example and the tests use: nothing is drawn,
// no window or device is opened, and the host (the example or a test) says which keys are held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Unity's Application.dataPath is read-only and set by the engine; here it has a public setter
    /// and starts at the working directory.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// <para>The folder the game's data lives in; the host sets it.</para>
        /// </summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
    }

    #region Input

    public enum KeyCode
    {
        None = 0,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Return, Escape, Tab, Backspace,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        /// <summary>
        /// <para>Host side: the keys held, gone down and come up this frame, and the wheel's turn.</para>
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        public static float scrollWheel;

        /// <summary>
        /// Only "Mouse ScrollWheel" is known and gives scrollWheel; any other name gives 0 here,
        /// whereas Unity throws an ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }
    }

    #endregion

    #region Graphics

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static readonly Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        /// <summary>
        /// The size and mode change at once here, while Unity applies a resolution switch only when
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum AnisotropicFiltering
    {
        Disable,
        Enable,
        ForceEnable
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        private static int level = 5;

        public static int vSyncCount;
        public static int antiAliasing;
        public static AnisotropicFiltering anisotropicFiltering;
        public static int masterTextureLimit;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public class Texture
    {
        /// <summary>
        /// <para>Nothing is rendered here, so the limits are taken and dropped.</para>
        /// </summary>
        public static void SetGlobalAnisotropicFilteringLimits(int forcedMin, int globalMax)
        {
        }
    }

    #endregion

    #region Objects

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        NotEditable = 4,
        DontSave = 8
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ", " + w + ")";
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public HideFlags hideFlags;
        public readonly Transform transform = new Transform();

        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();

            foreach (Component component in components)
            {
                if (component is T match)
                    res.Add(match);
            }

            return res.ToArray();
        }

        /// <summary>
        /// <para>Attaches a new component, then calls its Start, found by name on its class or a base class.</para>
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);

            // Start runs inside AddComponent here, whether or not the component is enabled; Unity
            // runs Start later, before the first update, and only for an enabled component.
            for (Type type = typeof(T); type != null; type = type.BaseType)
            {
                MethodInfo start = type.GetMethod("Start", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);

                if (start != null)
                {
                    start.Invoke(component, null);
                    break;
                }
            }

            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get
            {
                return gameObject.transform;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    #endregion
}
