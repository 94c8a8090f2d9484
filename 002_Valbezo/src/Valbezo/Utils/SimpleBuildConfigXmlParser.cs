namespace Valbezo.Utils
{
    /// <summary>
    /// Reads the build configuration variables from their XML file.
    /// </summary>
    public class SimpleBuildConfigXmlParser
    {
    }
}
