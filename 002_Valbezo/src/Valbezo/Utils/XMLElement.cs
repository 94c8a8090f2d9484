namespace Valbezo.Utils
{
    /// <summary>
    /// One element of a parsed XML document.
    /// </summary>
    public class XMLElement
    {
    }
}
