// Stand-in for Unity's UI (UnityEngine.UI), its scene manager (UnityEngine.SceneManagement) and
// its events (UnityEngine.Events): the members the game's scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor;
        public Vector2 effectDistance;
    }

    public class Outline : Shadow
    {
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        public Constraint constraint;
        public int constraintCount;
        public Vector2 cellSize;
        public Vector2 spacing;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// A load swaps the scene at the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Player.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Player.Scenes.FindIndex(s => s.Key == sceneName));
        }

        /// <summary>
        /// Returns nothing here, while Unity returns an AsyncOperation; the load takes effect at
        /// the next frame, as LoadScene does.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
        }

        public static void LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Player.Scenes[Player.activeScene].Key, buildIndex = Player.activeScene };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}
