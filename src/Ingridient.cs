/*
 * Holds the data of one ingredient prefab: names, cook time, icon, recipe list, tool name and
 * difficulty. It works out its order reward and order time from balance-table values, or from
 * per-difficulty defaults when those are unset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Ingridient : MonoBehaviour
{
    public string _name;
    public string publicName;

    public float cookTime = 5f;

    public Sprite icon;
    public List<string> receipt;

    [SerializeField]
    private GameObject receiptDummy;
    public GameObject ReceiptDummy { get { return receiptDummy; } }

    [Space(10)]
    public string instrument;

    [HideInInspector]
    public int rewardFromBalanceTable;
    [HideInInspector]
    public float orderTimeFromBalanceTable;

    public enum Type { easy, medium, hard }

    private static readonly float[] defaultOrderTimes = new float[] { 60, 90, 150 };

    private static readonly int[] defaultRewards = new int[] { 50, 70, 120 };

    /// <summary>
    /// A zero balance-table reward counts as unset, so the difficulty indexes the defaults: easy
    /// gives 50, medium 70, hard 120.
    /// </summary>
    public int Reward()
    {
        if (rewardFromBalanceTable != 0)
        {
            return rewardFromBalanceTable;
        }

        return defaultRewards[(int)ingridientType];
    }

    /// <summary>
    /// Values at or below 0.1 count as unset, so a hard ingredient with no balance data gets 150.
    /// </summary>
    public float OrderTime()
    {
        if (orderTimeFromBalanceTable > 0.1f)
        {
            return orderTimeFromBalanceTable;
        }

        return defaultOrderTimes[(int)ingridientType];
    }

    public Type ingridientType;
    public bool shouldHighlightOrderTable;

    private bool isDummyInstantiated;
}
