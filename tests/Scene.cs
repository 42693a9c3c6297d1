using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scenes from a fresh start: the engine's and the game's static
/// state cleared, the log captured.
/// </summary>
public abstract class Scene : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected Scene(string first = "Menu")
    {
        Console.SetOut(log);
        Reset(first);
    }

    /// <summary>
    /// A fresh start, as after the game is closed with its PlayerPrefs gone.
    /// </summary>
    protected static void Reset(string first)
    {
        Player.Clear();
        foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            object value = field.IsLiteral ? null : field.GetValue(null);
            if (value is IDictionary || (value is IList && !(value is Array)))
            {
                value.GetType().GetMethod("Clear").Invoke(value, null);
            }
            else if (!field.IsLiteral && !field.IsInitOnly)
            {
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        Scenes.Register(first);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>
    /// Loads the first scene and runs its first frame.
    /// </summary>
    protected void Open()
    {
        Player.Start();
        Wait(Shell.Frame);
    }

    /// <summary>
    /// Opens the Menu, then plays that mission (100 is free mode) from the Game scene.
    /// </summary>
    protected void Play(int mission)
    {
        Open();
        PlayerPrefs.SetInt("mission", mission);
        Find<MenuManager>().PlayGame();
        Wait(Shell.Frame);
    }

    /// <summary>
    /// Opens the Menu's shop and runs a frame, so that the shop starts.
    /// </summary>
    protected static ShopManager OpenShop()
    {
        Find<MenuManager>().OpenShop();
        Wait(Shell.Frame);
        return Find<ShopManager>();
    }

    protected static void Wait(float seconds)
    {
        Player.Run(seconds, Shell.Frame);
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// The first object of that name, active or not; parent/child names one under another.
    /// </summary>
    protected static GameObject Go(string name)
    {
        string[] path = name.Split('/');
        if (path.Length > 1)
        {
            return Go(Go(path[0]).transform, path[1]);
        }
        return Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null)
            .Select(go => Go(go.transform, name)).FirstOrDefault(go => go != null);
    }

    private static GameObject Go(Transform t, string name)
    {
        if (t.name == name)
        {
            return t.gameObject;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = Go(t.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    protected static string Text(string name)
    {
        return Go(name).GetComponent<Text>().text;
    }

    protected static string Sprite(string name)
    {
        return Go(name).GetComponent<Image>().sprite.name;
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// Stands the player in front of the object and presses the use button.
    /// </summary>
    protected static void UseAt(string name)
    {
        PlayerController player = Find<PlayerController>();
        player.transform.position = Go(name).transform.position - new Vector3(0, 0, 1);
        player.Use();
    }

    protected static string InHands()
    {
        Ingridient item = Field<Ingridient>(Find<PlayerController>(), "itemInHands");
        return item == null ? null : item._name;
    }
}
