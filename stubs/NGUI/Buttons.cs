// Stand-in for the NGUI UI plug-in: UIButtonColor, UIButton, UIButtonMessage and the 2.x UISlider.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;
    public float duration = 0.2f;

    protected Color _defaultColor = Color.white;
    protected bool _started = false;
    protected bool _highlighted = false;

    public Color defaultColor
    {
        get { Init(); return _defaultColor; }
        set { Init(); _defaultColor = value; }
    }

    protected void Init()
    {
        if (_started)
        {
            return;
        }
        _started = true;
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        if (widget != null)
        {
            _defaultColor = widget.color;
        }
    }

    /// <summary>
    /// The color changes at once and duration goes unused here, whereas NGUI's UIButtonColor tweens
    /// the target's color over duration with TweenColor.
    /// </summary>
    protected void SetColor(Color color)
    {
        UIWidget widget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        if (widget != null)
        {
            widget.color = color;
        }
    }

    protected virtual void OnEnable()
    {
        if (_started && _highlighted)
        {
            SetColor(hover);
        }
    }

    protected virtual void OnDisable()
    {
        if (_started)
        {
            SetColor(_defaultColor);
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (enabled)
        {
            Init();
            SetColor(isOver ? hover : _defaultColor);
            _highlighted = isOver;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Init();
            SetColor(isPressed ? pressed : (_highlighted ? hover : _defaultColor));
        }
    }
}

public class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;
    private bool _isEnabled = true;

    // A disabled button has its collider off, so the UI camera sends it nothing.
    public bool isEnabled
    {
        get
        {
            // With no collider, this answers the stored flag, whereas NGUI's UIButton answers
            // false.
            Collider col = GetComponent<Collider>();
            return col != null ? col.enabled : _isEnabled;
        }
        set
        {
            Init();
            _isEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            SetColor(value ? _defaultColor : disabledColor);
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            Send();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Send();
        }
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        if (target == null)
        {
            target = gameObject;
        }
        if (includeChildren)
        {
            foreach (Transform t in target.GetComponentsInChildren<Transform>())
            {
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    public static UISlider current;

    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;
    public int numberOfSteps = 0;
    [SerializeField] private float _rawValue = 1f;

    public float sliderValue
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(_rawValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return _rawValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (val == _rawValue)
            {
                return;
            }
            // Only the value is stored and reported here, whereas NGUI's UISlider also resizes its
            // foreground and moves its thumb to the new value.
            _rawValue = val;
            float stepped = sliderValue;
            current = this;
            if (onValueChange != null)
            {
                onValueChange(stepped);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, stepped, SendMessageOptions.DontRequireReceiver);
            }
            current = null;
        }
    }

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = value; }
    }
}
