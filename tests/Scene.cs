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
        Console.SetOut(log);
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

    protected static void Wait(float seconds)
    {
        Player.Run(seconds, Shell.Frame);
    }

    protected static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    protected static GameObject Go(string name)
    {
        return Object.FindObjectsOfType<GameObject>().FirstOrDefault(go => go.name == name);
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
