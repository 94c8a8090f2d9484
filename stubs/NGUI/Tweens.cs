// Stand-in for the NGUI UI plug-in: UITweener and the tweens (TweenAlpha, TweenPosition), run frame by frame.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public OnFinished onFinished;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool _started = false;
    private float _delayLeft = 0f;
    private float _amountPerDelta = 1f;
    private float _factor = 0f;

    public float amountPerDelta
    {
        get
        {
            float amount = duration > 0f ? 1f / duration : 1000f;
            return _amountPerDelta < 0f ? -amount : amount;
        }
    }

    public float tweenFactor
    {
        get { return _factor; }
        set { _factor = Mathf.Clamp01(value); }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!_started)
        {
            _started = true;
            _delayLeft = delay;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            return;
        }

        _amountPerDelta = amountPerDelta;
        _factor += _amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (_factor > 1f)
            {
                _factor -= Mathf.Floor(_factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f)
            {
                _factor = 1f - (_factor - Mathf.Floor(_factor));
                _amountPerDelta = -_amountPerDelta;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _factor -= Mathf.Floor(_factor);
                _amountPerDelta = -_amountPerDelta;
            }
        }

        if (style == Style.Once && (_factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            Sample(_factor, false);
        }
    }

    /// <summary>
    /// The factor is passed on unchanged, so every tween here is linear, whereas NGUI's UITweener
    /// first reshapes it by its method and animationCurve.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    public void Play(bool forward)
    {
        _amountPerDelta = forward ? Mathf.Abs(amountPerDelta) : -Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Reset()
    {
        _started = false;
        _factor = (_amountPerDelta < 0f) ? 1f : 0f;
        Sample(_factor, false);
    }

    public void ResetToBeginning()
    {
        Reset();
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp._started = false;
        comp.duration = duration;
        comp._factor = 0f;
        comp._amountPerDelta = 1f;
        comp.style = Style.Once;
        comp.onFinished = null;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget _widget;
    private UIPanel _panel;

    public float alpha
    {
        get
        {
            Cache();
            return _widget != null ? _widget.alpha : (_panel != null ? _panel.alpha : 0f);
        }
        set
        {
            Cache();
            if (_widget != null)
            {
                _widget.alpha = value;
            }
            else if (_panel != null)
            {
                _panel.alpha = value;
            }
        }
    }

    void Cache()
    {
        if (_widget == null && _panel == null)
        {
            _widget = GetComponent<UIWidget>();
            if (_widget == null)
            {
                _panel = GetComponent<UIPanel>();
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    public static TweenAlpha Begin(UIWidget widget, float duration, float alpha)
    {
        return Begin(widget.gameObject, duration, alpha);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        position = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.position;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
