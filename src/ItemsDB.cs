using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every Ingridient the game knows: the item prefabs and the scene's instruments.
/// </summary>
public class ItemsDB : MonoBehaviour
{
    private static ItemsDB _instance;

    public static ItemsDB Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemsDB>();
            }
            return _instance;
        }
    }

    [SerializeField] private List<Ingridient> ingridients;

    private void Awake()
    {
        // The balance book's row of the same work_name sets the reward and the order and cook times.
        foreach (Ingridient ingridient in ingridients)
        {
            BalanceLoader.ItemData item;
            if (BalanceLoader.data.TryGetValue(ingridient._name, out item))
            {
                ingridient.rewardFromBalanceTable = item.reward;
                ingridient.orderTimeFromBalanceTable = item.orderTime;
                ingridient.cookTime = item.cookTime;
            }
        }
    }

    public Ingridient GetIngridient(string _name)
    {
        return ingridients.FirstOrDefault(i => i._name == _name);
    }

    public GameObject GetIngridientItem(string _name)
    {
        Ingridient ingridient = GetIngridient(_name);
        return ingridient != null ? ingridient.gameObject : null;
    }

    public Sprite GetIngridientSprite(string _name)
    {
        return GetIngridient(_name).icon;
    }

    public float GetIngridientCookTime(string _name)
    {
        return GetIngridient(_name).cookTime;
    }

    public float GetIngridientOrderTime(string _name)
    {
        return GetIngridient(_name).OrderTime();
    }

    public float GetIngridientReward(string _name)
    {
        return GetIngridient(_name).Reward();
    }

    /// <summary>
    /// 0 is cheap.
    /// </summary>
    public int GetRarity(string _name)
    {
        return (int)GetIngridient(_name).ingridientType;
    }

    public GameObject GetReceiptDummy(string _name)
    {
        return GetIngridient(_name).ReceiptDummy;
    }

    /// <summary>
    /// The names in the receipts of the items made at that instrument.
    /// </summary>
    public List<string> GetInteractableIngridients(string instrument)
    {
        return ingridients.Where(i => i.instrument == instrument).SelectMany(i => i.receipt).Distinct().ToList();
    }

    public bool CheckIngridientByReceipt(List<string> slots, string instrument)
    {
        return GetIngridientNameByReceipt(slots, instrument) != null;
    }

    /// <summary>
    /// The item made at that instrument whose receipt holds the same names as the slots, in any
    /// order; null when there is none.
    /// </summary>
    public string GetIngridientNameByReceipt(List<string> slots, string instrument)
    {
        List<string> sorted = slots.OrderBy(s => s).ToList();
        Ingridient result = ingridients.FirstOrDefault(i => i.instrument == instrument && i.receipt.OrderBy(s => s).SequenceEqual(sorted));
        return result != null ? result._name : null;
    }
}
