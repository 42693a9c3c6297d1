/*
 * Game-scene screen switcher. UI_States is the set of screen transitions the shop and menus call,
 * and UI_Game implements it by showing only the panel objects tagged with the requested State.
 * Closing the shop leaves for the Menu scene instead of switching panels.
 */
using UnityEngine;
using UnityEngine.UI;


public interface UI_States {
  void OpenShop();

  void CloseShop();

  void OpenMissions();

  void CloseMissions();

  void OpenModeSelect();

  void CloseModeSelect();

  void Game();

  void Receipt();


  void WinLose();

  void Pause();
}

public class UI_Game : MonoBehaviour, UI_States {
  public enum State {
    game,
    receipt,
    pause,
    winlose,
    missions,
    shop,
    modeSelect
  }

  [System.Serializable]
  public struct Panel {
    public GameObject[] obj;
    public State state;
  }

  [SerializeField] Panel[] panels;

  State curState;

  [SerializeField] private SensitiveSlider sensSlider;

  private void Awake() {
    sensSlider.LoadPrefs();
  }

  public void OpenShop() {
    SetState(State.shop);
  }

  public void CloseShop() {
    // Restores normal time scale before loading the Menu scene.
    Time.timeScale = 1;
    LoadingManager.Instance.LoadSceneAsync("Menu");
  }

  public void Game() {
    SetState(State.game);
  }

  public void Receipt() {
    SetState(State.receipt);
  }

  public void WinLose() {
    SetState(State.winlose);
  }

  public void Pause() {
    SetState(State.pause);
  }

  public void OpenMissions() {
    SetState(State.missions);
  }

  public void CloseMissions() {
    SetState(State.modeSelect);
  }

  /// <summary>
  /// Each object of each panel is active only if its panel's state matches, so a state with no
  /// panel hides everything. An object listed under two states follows the last panel processed.
  /// </summary>
  public void SetState(State state) {
    for (int i = 0; i < panels.Length; i++) {
      for (int j = 0; j < panels[i].obj.Length; j++) {
        panels[i].obj[j].SetActive(panels[i].state == state);
      }
    }

    curState = state;
  }

  public void OpenModeSelect() {
    SetState(State.modeSelect);
  }

  public void CloseModeSelect() {
    SetState(State.shop);
  }
}
