namespace Valbezo.Debug
{
    /// <summary>
    /// Properties of debug console commands.
    /// </summary>
    public class CommandProperties
    {
        /// <summary>
        /// Command categories that exist only for debugging; the console marks them "DEBUG".
        /// </summary>
        public enum EType
        {
            cheats,
            leaks
        }
    }
}
