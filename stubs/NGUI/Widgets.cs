// Stand-in for the NGUI UI plug-in: widgets (UIWidget, UILabel, UISprite and its 2.x sliced/filled kinds), UIPanel, UIAtlas, UIFont, UIRoot.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] private Color _color = Color.white;
    public int depth;

    /// <summary>
    /// Only stores the colour; nothing is drawn or marked for redraw, unlike NGUI, which flags the
    /// widget as changed.
    /// </summary>
    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font;
}

public class UISprite : UIWidget
{
    [SerializeField] private float _fillAmount = 1f;
    public UIAtlas atlas;
    public string spriteName;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
    // Clip rectangle: centre x, centre y, width, height.
    public Vector4 clipRange;

    public Vector4 finalClippingRect
    {
        get { return clipRange; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
