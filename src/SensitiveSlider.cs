using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings slider for the player's turning sensitivity, kept in PlayerPrefs.
/// </summary>
public class SensitiveSlider : MonoBehaviour {
  [SerializeField] private Slider slider;

  public void LoadPrefs() {
    slider.value = PlayerPrefs.GetFloat("sensitivity", slider.value);
    PlayerController.Instance.sensitivity = slider.value;
  }

  public void OnSliderChanged(float value) {
    slider.value = value;
    PlayerPrefs.SetFloat("sensitivity", value);
    PlayerController.Instance.sensitivity = value;
  }
}
