/*
 * Adds an OrderButton under container, keeping the prefab's local layout, and returns it so the
 * caller can update its time later.
 */
using UnityEngine;

public class OrderPanel : MonoBehaviour {
  [SerializeField] private OrderButton orderButtonPrefab;
  [SerializeField] private Transform container;

  public OrderButton CreateOrderButton(string _name, float time) {
    var button = Instantiate(orderButtonPrefab, container, false);
    button.Initialize(_name, time);
    return button;
  }
}
