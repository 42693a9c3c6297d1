using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot of the mode-select and missions panels. Missions unlock one by one: GameManager sets
/// "mission" + i when mission i - 1 is won, and keeps the best stars in "missionStars" + i.
/// </summary>
public class MissionSlot : MonoBehaviour {
  /// <summary>
  /// 100 is free mode.
  /// </summary>
  [SerializeField] private int mission;
  [SerializeField] private Image[] stars;
  [SerializeField] private Sprite starOn;
  [SerializeField] private Sprite starOff;

  private void OnEnable() {
    var best = PlayerPrefs.GetInt("missionStars" + mission, 0);
    for (int i = 0; i < stars.Length; i++) {
      stars[i].sprite = i < best ? starOn : starOff;
    }
  }

  public void Play() {
    if (mission != 0 && mission != 100 && PlayerPrefs.GetInt("mission" + mission, 0) == 0) {
      return;
    }

    PlayerPrefs.SetInt("mission", mission);
    LoadingManager.Instance.LoadSceneAsync("Game");
  }
}
