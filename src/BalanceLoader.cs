/*
 * Loads balance tables once per run into static dictionaries that other managers read. When
 * GBNHZinit reports that its load has ended, OnLoadEnded reads the Items, Configs, Upgrades, Shop
 * and Missions sheets through LANRIDORCloud and keys each row by one of its fields. The
 * dictionaries are static, so they outlive scene changes, and a later instance of this component
 * finds them filled and skips the reload.
 */
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class BalanceLoader : MonoBehaviour
{
	/// <summary>
	/// Filled by OnBookLoaded and read directly by other classes, for example OrderManager and
	/// GameManager looking up Config entries such as "missionTime" or "amazonMoney".
	/// </summary>
	public static Dictionary<string, ItemData> data = new Dictionary<string, ItemData>();
	public static Dictionary<string, Config> config = new Dictionary<string, Config>();
	public static Dictionary<int, Upgrade> upgrades = new Dictionary<int, Upgrade>();
	public static Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
	public static Dictionary<int, Mission> missions = new Dictionary<int, Mission>();

	[Serializable]
    public class ItemData
    {
		public string work_name;
        public string officialName;
		public int costInShop;
		public int reward;

		public float cookTime;
        public float orderTime;
    }
    [Serializable]
    public class Config
    {
        public string paramName;
        public float parameter;
    }
    [Serializable]
    public class Upgrade
    {
        public int level;

        public int timeBonusCost;
        public int timeBonusPower;

        public int starsCost;
        public int starsBonus;
    }
    [Serializable]
    public class Skin
    {
        public string name;
        public int cost;
    }
    [Serializable]
    public class Mission
    {
        public int index; public int missionTime;
    }

    private void Awake()
    {
        //balance cloud
        GBNHZinit.AddOnLoadListener(OnLoadEnded);
    }

    void OnLoadEnded(bool status)
    {
        // The status argument is ignored. Only data, config and upgrades are tested, so skins and
        // missions are never loaded on their own.
        if(data.Count == 0 && config.Count == 0 && upgrades.Count == 0) {
        OnBookLoaded(GBNHZinit.CloudBalanceId, true);
        }
    }

    void OnBookLoaded(string s, bool status)
    {
        ItemData[] d = LANRIDORCloud.ReadSheet<ItemData>(s, "Items");
        foreach (ItemData item in d)
        {
            // Dictionary.Add throws on a repeated key. A duplicate work_name, or a duplicate
            // paramName, level or name below, stops this method before the later sheets are read.
            data.Add(item.work_name, item);
        }

        Config[] c = LANRIDORCloud.ReadSheet<Config>(s, "Configs");
        foreach (Config item in c)
        {
            config.Add(item.paramName, item);
        }

        Upgrade[] u = LANRIDORCloud.ReadSheet<Upgrade>(s, "Upgrades");
        foreach (Upgrade item in u)
        {
            upgrades.Add(item.level, item);
        }

        Skin[] sd = LANRIDORCloud.ReadSheet<Skin>(s, "Shop");
        foreach (Skin item in sd)
        {
            skins.Add(item.name, item);
        }

        Mission[] m = LANRIDORCloud.ReadSheet<Mission>(s, "Missions");
        for (int i = 0; i < m.Length; i++)
        {
            // Missions alone tolerate repeated indices: the first row with an index is kept and
            // later ones are dropped.
            if (!missions.ContainsKey(m[i].index))
            {
                missions.Add(m[i].index, m[i]);
            }
        }
    }

    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnLoadEnded);
    }
}
