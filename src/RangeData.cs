// Used to identify kind of range (melee, little distance ranged, long distance ranged, infinty distance ranged [air strike])
public class RangeData
{
    private float _rangeDistance;
    private ERange _eRange;

    public RangeData(float distance, ERange eRange)
    {
        _rangeDistance = distance;
        _eRange = eRange;
    }

    #region Range table of StaticGameData
    /// <summary>
    /// One kind of range in a range table row, with its values as listed in StaticGameData.
    /// </summary>
    public class Entry
    {
        private ERange _eRange;
        private int _lowValue;
        private int _highValue;
        private bool _firstFlag;
        private int _amount;
        private bool _secondFlag;
        private bool _thirdFlag;

        public Entry(ERange eRange, int lowValue, int highValue, bool firstFlag, int amount, bool secondFlag, bool thirdFlag)
        {
            _eRange = eRange;
            _lowValue = lowValue;
            _highValue = highValue;
            _firstFlag = firstFlag;
            _amount = amount;
            _secondFlag = secondFlag;
            _thirdFlag = thirdFlag;
        }
    }

    private UnityEngine.Rect _area;
    private UnityEngine.Color _color;
    private string[] _unitNames;
    private Entry[] _entries;

    /// <summary>
    /// A row of the range table: an area, its colour, the units it concerns and its entries.
    /// </summary>
    public RangeData(float x, float y, float width, float height, UnityEngine.Color color, string[] unitNames, params Entry[] entries)
    {
        _area = new UnityEngine.Rect(x, y, width, height);
        _color = color;
        _unitNames = unitNames;
        _entries = entries;
    }
    #endregion

    /// <summary>
    /// Order matters: serialized fields store these values as integers.
    /// </summary>
    public enum ERange
    {
        E_RANGE_SHORT,
        E_RANGE_LONG,
        E_RANGE_INFINITY,
        BAZOOKAIST
    }
};
