// Stand-in for the ads and cross-promotion SDK: its start-up (GBNHZinit) and its interstitials
// (GBNHZshow). No ad server is reached here: the load always ends without it, and no ad is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lives in the first scene and keeps itself across scenes; copies in later scenes go.
/// </summary>
public class GBNHZinit : MonoBehaviour
{
    private static GBNHZinit instance;
    private static bool loadEnded;
    private static readonly List<Action<bool>> onLoad = new List<Action<bool>>();

    [SerializeField] private string cloudBalanceId;
    [SerializeField] private CustomVariables[] customVariables;

    /// <summary>
    /// The id of the balance book.
    /// </summary>
    public static string CloudBalanceId
    {
        get { return instance.cloudBalanceId; }
    }

    /// <summary>
    /// A listener added after the load has ended is called at once.
    /// </summary>
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (loadEnded)
        {
            listener(false);
        }
        else
        {
            onLoad.Add(listener);
        }
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        onLoad.Remove(listener);
    }

    /// <summary>
    /// The value of that name among the custom variables, 0 for an unknown name.
    /// </summary>
    public static float GetDelay(string name)
    {
        CustomVariables variable = instance.customVariables.FirstOrDefault(v => v.name == name);
        return variable != null ? variable.value : 0;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (instance != this || loadEnded)
        {
            return;
        }
        loadEnded = true;
        Debug.Log("Ads SDK: no ad server here, the load ends without it");
        foreach (Action<bool> listener in onLoad.ToArray())
        {
            listener(false);
        }
        onLoad.Clear();
        LANRIDOREventManager.TriggerEvent("StartAgeDependentPlugins");
    }
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement)
    {
        Debug.Log("Ad placement: " + placement);
    }
}
