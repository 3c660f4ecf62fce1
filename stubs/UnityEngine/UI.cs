// Stand-in for Unity's UI widgets (UnityEngine.UI: Text, Image, Toggle, InputField) and the
// UnityEngine.SceneManagement namespace: the state that the app's scripts set and read.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int fillOrigin;
        public float fillAmount = 1f;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts only name this namespace; levels load through Application.</summary>
    public static class SceneManager { }
}
