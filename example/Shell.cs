using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: look, tap &lt;object&gt;[#n] &lt;method&gt; [args], wait &lt;seconds&gt;,
/// axis &lt;name&gt; &lt;value&gt;, quit.
/// </summary>
public static class Shell
{
    public const float Frame = 0.1f;

    /// <summary>
    /// Runs one command line; false once it says to quit.
    /// </summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return true;
            case "quit":
                return false;
            case "look":
                foreach (GameObject root in Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null))
                {
                    Look(root.transform, 0);
                }
                return true;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Player.Run(seconds, Frame);
                return true;
            case "axis" when words.Length >= 3 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Player.SetAxis(string.Join(" ", words[1..^1]), value);
                return true;
            case "tap" when words.Length >= 3:
                Tap(words[1], words[2], words.Skip(3).ToArray());
                return true;
        }
        Console.WriteLine("Unknown command: " + line);
        return true;
    }

    private static void Look(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Slider slider = t.GetComponent<Slider>();
        string shown = text != null ? " \"" + text.text + "\""
            : image != null && image.sprite != null ? " [" + image.sprite.name + "]"
            : slider != null ? " <" + slider.value.ToString(CultureInfo.InvariantCulture) + ">" : "";
        Console.WriteLine(new string(' ', depth * 2) + t.name + shown);
        for (int i = 0; i < t.childCount; i++)
        {
            Look(t.GetChild(i), depth + 1);
        }
    }

    /// <summary>
    /// What a button does: runs that public method of the named active object or of one of its
    /// components; name#n picks the n-th object of that name.
    /// </summary>
    private static void Tap(string target, string methodName, string[] args)
    {
        string[] parts = target.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        GameObject go = Object.FindObjectsOfType<GameObject>().Where(g => g.name == parts[0]).Skip(n - 1).FirstOrDefault();
        if (go == null)
        {
            Console.WriteLine("No active object " + target);
            return;
        }
        foreach (object owner in new object[] { go }.Concat(Components(go)))
        {
            foreach (MethodInfo method in owner.GetType().GetMethods().Where(m => m.Name == methodName))
            {
                ParameterInfo[] ps = method.GetParameters();
                string[] given = args.Length > ps.Length && ps.Length > 0
                    ? args.Take(ps.Length - 1).Append(string.Join(" ", args.Skip(ps.Length - 1))).ToArray() : args;
                if (given.Length > ps.Length || ps.Skip(given.Length).Any(p => !p.HasDefaultValue))
                {
                    continue;
                }
                object[] values;
                try
                {
                    values = ps.Select((p, i) => i < given.Length ? Convert(given[i], p.ParameterType) : p.DefaultValue).ToArray();
                }
                catch (FormatException)
                {
                    continue;
                }
                try
                {
                    method.Invoke(owner, values);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return;
            }
        }
        Console.WriteLine("No method " + methodName + " on " + target);
    }

    private static Component[] Components(GameObject go)
    {
        return Object.FindObjectsOfType<Component>().Where(c => c.gameObject == go).ToArray();
    }

    private static object Convert(string arg, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}
