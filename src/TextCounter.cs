/*
 * Counts a label's number from one integer to another over a given time. Four StartCounting
 * overloads add an optional threshold and an optional IIntegerFormatter. Subscribers can listen to
 * EndTextCounting. The current value is a float while the target is an int, so progress can hold
 * fractions between frames.
 */
using Valbezo;
using UnityEngine;

public partial class TextCounter : MonoBehaviour
{
    public delegate void EndTextCountingEvent();
    public event EndTextCountingEvent EndTextCounting;
    [SerializeField]
    private UILabel _counterLabel;

    bool _roll;
    float _current;
    /// <summary>
    /// Target value; the running value in _current is a float so it can sit between two integers.
    /// </summary>
    int _to;
    float _speed;
    int _threshold;
    IIntegerFormatter _formatter;


    /// <summary>
    /// Setter only, so another script can point the counter at a different label.
    /// </summary>
    public UILabel CounterLabel
    {
        set
        {
            _counterLabel = value;
        }
    }

    public void StartCounting(int iFrom, int iTo, float time)
    {
        StartCounting(iFrom, iTo, time, 0, null);
	}

    public void StartCounting(int iFrom, int iTo, float time, IIntegerFormatter formatter)
    {
        StartCounting(iFrom, iTo, time, 0, formatter);
    }

    public void StartCounting(int iFrom, int iTo, float time, int threshold)
    {
        StartCounting(iFrom, iTo, time, threshold, null);
    }

    /// <summary>
    /// Within threshold of the target, the count jumps to it.
    /// </summary>
    public void StartCounting(int iFrom, int iTo, float time, int threshold, IIntegerFormatter formatter)
    {
        _current = iFrom;
        _to = iTo;
        _speed = (iTo - iFrom) / time;
        _threshold = threshold;
        _formatter = formatter;
        _roll = true;
        ShowCurrent();
    }

    // Update is called once per frame
    void Update()
    {
        if (!_roll)
        {
            return;
        }
        _current += _speed * Time.deltaTime;
        if ((_speed >= 0 ? _current >= _to : _current <= _to) || Mathf.Abs(_to - _current) <= _threshold)
        {
            _current = _to;
            _roll = false;
            ShowCurrent();
            if (EndTextCounting != null)
            {
                EndTextCounting();
            }
            return;
        }
        ShowCurrent();
    }

    void ShowCurrent()
    {
        int value = (int)_current;
        _counterLabel.text = _formatter != null ? _formatter.Format(value) : value.ToString();
    }

    /// <summary>
    /// Turns an integer into label text; TimeFormatter and PercentageFormatter implement it.
    /// </summary>
    public interface IIntegerFormatter
    {
        string Format(int iValue);
    }

    public partial class TimeFormatter : IIntegerFormatter
    {
        public TimeFormatter() { }

        /// <summary>
        /// Seconds as minutes and seconds: 125 gives "02:05".
        /// </summary>
        public string Format(int iValue)
        {
            return string.Format("{0:00}:{1:00}", iValue / 60, iValue % 60);
        }
    }

    public partial class PercentageFormatter : IIntegerFormatter
    {
        public PercentageFormatter() { }

        public string Format(int iValue)
        {
            return iValue + "%";
        }
    }
}
