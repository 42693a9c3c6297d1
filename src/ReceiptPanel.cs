using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An order's recipe: the item, its time left, and a row for each part with where it is made.
/// </summary>
public class ReceiptPanel : MonoBehaviour {
  [SerializeField] private Image icon;
  [SerializeField] private Text nameText;
  [SerializeField] private Text timerText;
  [SerializeField] private UI_ReceiptIngridient rowPrefab;
  [SerializeField] private Transform rowsContainer;
  private readonly List<UI_ReceiptIngridient> rows = new List<UI_ReceiptIngridient>();

  public void ShowReceipt(string _name, float timer) {
    var item = ItemsDB.Instance.GetIngridient(_name);
    icon.sprite = item.icon;
    nameText.text = item.publicName;
    timerText.text = Mathf.CeilToInt(timer).ToString();

    foreach (var row in rows) {
      Destroy(row.gameObject);
    }
    rows.Clear();

    foreach (var part in item.receipt) {
      var row = Instantiate(rowPrefab, rowsContainer, false);
      row.Initialize(part, ItemsDB.Instance.GetIngridient(part).instrument);
      rows.Add(row);
    }
  }
}
