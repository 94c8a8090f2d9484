/// <summary>
/// Options of a Millennial Media ad request.
/// </summary>
public class MMAdOptions
{
    public bool AllowDirectSale;
    public int TimeOutInSeconds;
}
