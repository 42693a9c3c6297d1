/*
 * Starts asynchronous scene loads by name, by build index, or for the active scene, and shows an
 * optional loading panel meanwhile. Other scripts reach it through a lazily cached Instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager _instance;

    [SerializeField] private GameObject loadingPanel;

    /// <summary>
    /// Возвращает экземпляр объекта
    /// </summary>
    public static LoadingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoadingManager>();
            }
            return _instance;
        }
    }

    private void OnDestroy()
    {
        // Clearing the cache lets the next scene's LoadingManager be found instead of this
        // destroyed one.
        _instance = null;
    }

    public void LoadSceneAsync(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);

        // The load is started before the panel is shown, and a missing panel is simply skipped.
        if (loadingPanel != null)
            loadingPanel.SetActive(true);
    }

    public void LoadSceneAsync(int index)
    {
        SceneManager.LoadSceneAsync(index);

        if (loadingPanel != null)
            loadingPanel.SetActive(true);
    }

    public void ReloadSceneAsync()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

        if (loadingPanel != null)
            loadingPanel.SetActive(true);
    }

}
