/*
 * Test screen that shows a loading panel and waits for GBNHZinit's load callback. It then appends
 * status lines and a list of characters, read from a cloud sheet, to a UI text. The ad callback
 * passes its result on to OnLoad with the configured book id, so both stages run from that one
 * callback. Restart reloads the first scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TestAds : MonoBehaviour
{
    [SerializeField]
    GameObject loadingPanel;

    [SerializeField]
    Text charText;

    [SerializeField]
    string bookId;

    bool adsLoaded;
    bool balanceLoaded;

    void Start()
    {
        charText.text = "Загрузка данных..\n";
    }

    /// <summary>
    /// The listener is added on each enable and removed on disable, so a disabled screen gets no
    /// load callbacks.
    /// </summary>
    void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnAdsLoad);
    }

    void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
    }


    void OnAdsLoad(bool ok)
    {
        charText.text += ok ? "Загружены данные по Crosspromo и Youtube\n" : "Не загружены данные по Crosspromo и Youtube\n";
        adsLoaded = true;
        loadingPanel.SetActive(false);
        // The ad load result is reused as the cloud availability flag for the character listing.
        OnLoad(bookId, ok);
    }

     /// <summary>
     /// Only the configured book id is handled; any other id is ignored.
     /// </summary>
     void OnLoad(string id, bool succsess)
    {
        if(id == bookId)
        {
            // Reads the "characters" sheet of the book; a null result is reported as no data, with
            // wording that depends on succsess.
            CharInfo[] chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
            if (chars != null)
            {
                charText.text += succsess ? "Облако доступно\nЗагружены данные из <b>облака</b>\n" : "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n";
                for (int n = 0; n < chars.Length; n++)
                {
                    // A character named Ann aged 30 with health 75 at index 0 gives the line "0 -
                    // Ann (30) 75", with the health shown in red.
                    charText.text += n.ToString() + " - " + chars[n].name + " (" + chars[n].age + ") <color=red>" + chars[n].health + "</color>\n";
                }
            }
            else
            {
                charText.text += succsess ? "Облако доступно\nДанных нет\n" : "<color=red>Облако недоступно</color>\nДанных в файле нет\n";
            }

            // The panel is hidden only once the ad stage has also finished.
            balanceLoaded = true;
            if(adsLoaded)
                loadingPanel.SetActive(false);

        }
    }

    public void Restart()
    {
        loadingPanel.SetActive(true);
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void Reward()
    {
        charText.text = "Reward\n";
    }

    [System.Serializable]
    public class CharInfo
    {
       public string name;
       public int age;
       public float health;
    }
}
