using System;
using UnityEngine;

/// <summary>
/// The cheat button that adds coins.
/// </summary>
public class LANRIDORCheatGUI : MonoBehaviour
{
    public static event Action<int> OnAddMoney;

    [SerializeField] private int amount = 1000;

    public void AddMoney()
    {
        if (OnAddMoney != null)
        {
            OnAddMoney(amount);
        }
    }
}
