// Stand-in for the rest of the Unity engine's surface that the game's scripts call: Debug, GUI,
// Gizmos, Application, PlayerPrefs, AudioSource, and AndroidJavaClass / AndroidJavaObject, which
// the host answers with the object it registers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        internal static readonly List<string> s_labels = new List<string>();

        /// <summary>The labels drawn in this frame's OnGUI.</summary>
        public static IList<string> labelsDrawn
        {
            get { return s_labels.AsReadOnly(); }
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            s_labels.Add(text);
        }
    }

    public static class Gizmos
    {
        internal static readonly List<KeyValuePair<Vector3, string>> s_icons = new List<KeyValuePair<Vector3, string>>();

        /// <summary>The icons drawn by the last EngineLoop.DrawGizmos.</summary>
        public static IList<KeyValuePair<Vector3, string>> iconsDrawn
        {
            get { return s_icons.AsReadOnly(); }
        }

        public static void DrawIcon(Vector3 center, string name)
        {
            s_icons.Add(new KeyValuePair<Vector3, string>(center, name));
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The platform the player runs on; the host sets it.</summary>
        public static RuntimePlatform platform { get; set; }

        // Reachable when the machine has a network interface up besides the loopback.
        public static NetworkReachability internetReachability
        {
            get
            {
                bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void Quit()
        {
            EngineLoop.Quit();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

        public static string GetString(string key)
        {
            string value;
            return s_values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            s_values[key] = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("[sound] " + (clip ? clip.name : "(no clip)"));
        }
    }

    /// <summary>
    /// A Java object: here the host's own object, whose methods Call finds by name. Statics are
    /// what the host sets with SetStatic (UnityPlayer.currentActivity).
    /// </summary>
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, object> s_statics = new Dictionary<string, object>();
        private readonly object m_target;
        internal string m_className;

        public AndroidJavaObject(object target)
        {
            m_target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo m = m_target.GetType().GetMethod(methodName);
            return (T)m.Invoke(m_target, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            s_statics.TryGetValue(m_className + "." + fieldName, out value);
            return (T)value;
        }

        public void SetStatic<T>(string fieldName, T val)
        {
            s_statics[m_className + "." + fieldName] = val;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            m_className = className;
        }
    }
}
