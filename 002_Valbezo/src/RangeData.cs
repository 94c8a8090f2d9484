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

    /// <summary>
    /// Order matters: serialized fields store these values as integers.
    /// </summary>
    public enum ERange
    {
        E_RANGE_SHORT,
        E_RANGE_LONG,
        E_RANGE_INFINITY
    }
};
