// Stand-in for Unity's engine (UnityEngine): log, saved prefs, resources, input, network state,
// sound and Android's classes. There is no sound device and no Android here: plays and calls are
// written to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    /// <summary>
    /// Warnings and errors are told apart here only by a "Warning: " or "Error: " prefix on the
    /// console, while Unity gives each log entry its own type.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in memory; the player loads and saves them to a file.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// One value a line: its kind (i, f or s), the key and the value, split by tabs.
        /// </summary>
        internal static void Load(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string[] cells in File.ReadAllLines(path).Select(line => line.Split('\t')).Where(c => c.Length == 3))
            {
                values[cells[1]] = cells[0] == "i" ? int.Parse(cells[2], CultureInfo.InvariantCulture)
                    : cells[0] == "f" ? float.Parse(cells[2], CultureInfo.InvariantCulture) : (object)cells[2];
            }
        }

        internal static void Save(string path)
        {
            File.WriteAllLines(path, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// The file at that path, with any extension, under Resources/ beside the game.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            // Any type but TextAsset gives null in this stub, while Unity also loads sprites,
            // audio clips and other assets.
            if (file == null || typeof(T) != typeof(TextAsset))
            {
                return null;
            }
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // An axis that has no value gives 0 in this stub, while Unity throws an
            // ArgumentException for an axis missing from its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }
    }

    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size;

        public Vector3 ClosestPointOnBounds(Vector3 point)
        {
            // These bounds ignore the object's rotation and scale, which Unity's world-space
            // collider bounds take in.
            Vector3 c = transform.position;
            return new Vector3(Mathf.Clamp(point.x, c.x - size.x / 2, c.x + size.x / 2),
                Mathf.Clamp(point.y, c.y - size.y / 2, c.y + size.y / 2),
                Mathf.Clamp(point.z, c.z - size.z / 2, c.z + size.z / 2));
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability
        {
            get
            {
                // Never reports ReachableViaCarrierDataNetwork, which Unity gives on a mobile data
                // connection.
                return NetworkInterface.GetIsNetworkAvailable()
                    ? NetworkReachability.ReachableViaLocalAreaNetwork
                    : NetworkReachability.NotReachable;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float minDistance = 1;
        public float maxDistance = 500;

        public void Play()
        {
            Debug.Log("Sound: " + (AudioListener.pause ? "(paused) " : "") + clip.name + (loop ? " looped" : "") + " at volume " + volume);
        }

        public void Stop()
        {
            Debug.Log("Sound stops: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            Debug.Log("Sound: " + (AudioListener.pause ? "(paused) " : "") + oneShot.name + " at volume " + volumeScale * volume);
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            // Reads no Java field: the result only carries the joined name, which CallStatic later
            // prints.
            return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
        }
    }
}
