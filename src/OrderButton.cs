using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An order's icon and time left; the tap opens its recipe.
/// </summary>
public class OrderButton : MonoBehaviour {
  [SerializeField] private Image icon;
  [SerializeField] private Text timeText;
  private string orderName;
  private float timeLeft;

  public void Initialize(string _name, float time) {
    orderName = _name;
    icon.sprite = ItemsDB.Instance.GetIngridientSprite(_name);
    UpdateButton(time);
  }

  public void UpdateButton(float time) {
    timeLeft = time;
    timeText.text = Mathf.CeilToInt(time).ToString();
  }

  public void ShowReceipt() {
    GameManager.Instance.ShowReceipt(orderName, timeLeft);
  }
}
