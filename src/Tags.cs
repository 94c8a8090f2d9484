/// <summary>
/// Tag names given to GameObjects in the scenes.
/// </summary>
public static class Tags
{
    public const string ValbezoGame = "ValbezoGame";
    public const string AudioMusic = "AudioMusic";
    public const string AudioSources = "AudioSources";
}
