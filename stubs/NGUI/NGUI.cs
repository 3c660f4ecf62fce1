// Stand-in for the NGUI widgets the app uses (UILabel, UISprite, UITexture, UIScrollBar,
// UIProgressBar, UISlider, UIPanel, UIRoot, NGUITools): nothing is drawn; each widget keeps the
// state that the scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIProgressBar : UIWidget
{
    public float value;
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    public float barSize;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour { }

public static class NGUITools
{
    /// <summary>Both bounds included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min >= max ? min : Random.Range(min, max + 1);
    }
}
