/*
 * Drives the menu scene's panels as a small state machine: every button handler calls SetState,
 * which shows only the panel groups tagged with the chosen State. It fills the UI_States role that
 * GameManager looks for, with the in-game methods left empty. It also keeps a loading panel up
 * until GBNHZinit reports its data load.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour, UI_States
{
    public enum State
    {
        main,
        shop,
        missions,
        modeSelect
    }

    [Serializable]
    public struct Panel
    {
        public GameObject[] obj;
        public State state;
    }

    [SerializeField] private Panel[] panels;

    [SerializeField] private GameObject loadingPanel;

    void Awake()
    {
        SetState(State.main);
    }

    /// <summary>
    /// Unity calls Awake before OnEnable, so the main panel is already chosen when the loading
    /// panel appears. OnDataLoaded ignores its flag, so the panel hides after a failed load too.
    /// </summary>
    void OnEnable()
    {
        loadingPanel.SetActive(true);
		GBNHZinit.AddOnLoadListener(OnDataLoaded);
        Time.timeScale = 1;
    }

    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnDataLoaded);
    }

	void OnDataLoaded(bool ok)
	{
		loadingPanel.SetActive(false);
	}

    public void OpenShop()
    {
        FlurryEvents.Instance.StringEvent("Tap Play Game MM");
        SetState(State.shop);
    }

    public void CloseShop()
    {
        SetState(State.main);
    }

    public void OpenMissions()
    {
        SetState(State.missions);
    }

    public void CloseMissions()
    {
        SetState(State.modeSelect);
    }

    public void OpenModeSelect()
    {
        SetState(State.modeSelect);
    }

    public void CloseModeSelect()
    {
        SetState(State.shop);
    }

    public void PlayGame()
    {
        LoadingManager.Instance.LoadSceneAsync("Game");
    }

    public void SetState(State state)
    {
        for (int i = 0; i < panels.Length; i++)
        {
            // An object listed in several panels ends with the setting of the last such panel in
            // the array, since each pass overwrites it.
            for (int j = 0; j < panels[i].obj.Length; j++)
            {
                panels[i].obj[j].SetActive(panels[i].state == state);
            }
        }
    }

    public void Game()
    {
    }

    public void Receipt()
    {
    }

    public void WinLose()
    {
    }

    public void Pause()
    {
    }
}
