// Stand-in for the Unity player, the part that loads scenes and runs frames. This is not Unity's
// API: the example and the tests play the engine's part through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// The scenes in build order: a name and the code that creates the scene's objects.
        /// </summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static bool building;
        private static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        /// <summary>
        /// Marks an object and its children as an asset: it is never awoken, updated or found,
        /// only copied by Instantiate.
        /// </summary>
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.Children)
            {
                Prefab(child.gameObject);
            }
        }

        /// <summary>
        /// Builds and awakes the first scene of the list.
        /// </summary>
        public static void Start()
        {
            pendingScene = 0;
            Swap();
        }

        public static void Step(float seconds)
        {
            if (pendingScene >= 0)
            {
                Swap();
            }
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            // Only Start and Update are sent each frame; FixedUpdate, LateUpdate and the other
            // per-frame callbacks Unity makes never run here.
            foreach (Behaviour b in Behaviours().Where(b => !b.started))
            {
                if (Ready(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours().Where(b => b.started))
            {
                if (Ready(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                // Routines are dropped only here, when a frame finds their object inactive or
                // destroyed, so an object switched off and on again between two steps keeps its
                // routines, whereas Unity stops them as soon as the object is deactivated.
                if (!r.owner || !Live(r.owner.gameObject))
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && Time.time >= r.until)
                {
                    Advance(r);
                }
            }
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    Kill(d.Key);
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        /// <summary>
        /// Runs frames of the given length until the given time has passed.
        /// </summary>
        public static void Run(float seconds, float frameLength)
        {
            for (float t = 0; t < seconds - frameLength / 2; t += frameLength)
            {
                Step(frameLength);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void LoadPrefs(string path)
        {
            PlayerPrefs.Load(path);
        }

        public static void SavePrefs(string path)
        {
            PlayerPrefs.Save(path);
        }

        /// <summary>
        /// Destroys every object and forgets the scenes, the time, the axes and the PlayerPrefs.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
            {
                Kill(go);
            }
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            Scenes.Clear();
            activeScene = pendingScene = -1;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Input.axes.Clear();
            AudioListener.pause = false;
        }

        internal static bool Live(GameObject go)
        {
            return !go.destroyed && !go.prefab && go.activeInHierarchy;
        }

        private static bool Ready(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && Live(b.gameObject);
        }

        private static List<Behaviour> Behaviours()
        {
            return objects.Where(Live).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
        }

        private static void Swap()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
            {
                Kill(go);
            }
            objects.RemoveAll(go => go.destroyed);
            activeScene = index;
            int first = objects.Count;
            building = true;
            Scenes[index].Value();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
                {
                    if (!b.awoken)
                    {
                        Awaken(b);
                    }
                }
            }
        }

        /// <summary>
        /// Awake once, then OnEnable, for a component whose object is active in the scene.
        /// </summary>
        internal static void Awaken(Component c)
        {
            if (building || !(c is Behaviour b) || b.destroyed || !Live(c.gameObject))
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && Live(b.gameObject))
            {
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go, bool on)
        {
            if (building || go.prefab)
            {
                return;
            }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                if (on)
                {
                    Awaken(b);
                }
                else if (b.awoken && b.enabled)
                {
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, on);
                }
            }
        }

        internal static void Send(Behaviour b, string message)
        {
            Type type = b.GetType();
            string key = type.FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            try
            {
                // A message method that returns an iterator, such as an IEnumerator Start, is only
                // invoked and its iterator dropped, so its body never runs, whereas Unity runs
                // such a Start as a coroutine.
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartRoutine(Routine r)
        {
            routines.Add(r);
            Advance(r);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        private static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            // Only WaitForSeconds delays a routine; any other yielded value, including a nested
            // IEnumerator, a Coroutine or WaitForEndOfFrame, resumes it on the next frame, while
            // Unity waits for the nested routine or for the end of the current frame.
            r.until = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Kill(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (Live(go))
                {
                    Activate(go, false);
                }
                go.transform.SetParent(null, false);
                KillTree(go);
                return;
            }
            var c = (Component)obj;
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && Live(c.gameObject))
                {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void KillTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.Children)
            {
                KillTree(child.gameObject);
            }
        }

        /// <summary>
        /// Copies a hierarchy with its components and serialized fields; references into the
        /// hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = Build(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return copy;
        }

        private static GameObject Build(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform.Children)
            {
                Build(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// Serialized strings, arrays, lists and plain classes are never null, as after the
        /// engine loads them.
        /// </summary>
        internal static void Defaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                Type t = f.FieldType;
                object value = t == typeof(string) ? ""
                    : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : typeof(Object).IsAssignableFrom(t) ? null : Activator.CreateInstance(t, true);
                if (value != null && !t.IsArray && t != typeof(string))
                {
                    Defaults(value);
                }
                f.SetValue(target, value);
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (!typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null string or plain-class field is copied as null, while Unity's cloning
                // gives an empty string or a new instance, as Defaults does for added components.
                case null:
                case string _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }
                    return listCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return value;
            }
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
