using System;

/// <summary>
/// Mission quest flow.
/// </summary>
public static class QuestManager
{
    /// <summary>
    /// Resumes the mission quest paused while a menu or the debug console was open.
    /// </summary>
    public static void ResumeMissionQuest()
    {
        if (InGameScene.Paused)
        {
            InGameScene.Resume();
        }
    }
}
