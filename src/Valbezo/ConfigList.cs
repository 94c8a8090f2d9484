namespace Valbezo
{
    /// <summary>
    /// Graphic configurations, from the lightest to the richest.
    /// </summary>
    public enum ConfigList
    {
        UltraLow,
        Low,
        Normal,
        NormalPlus,
        High,
        UltraHigh
    }
}
