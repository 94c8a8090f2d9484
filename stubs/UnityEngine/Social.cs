// Stand-in for the Unity engine: Social (the platform's game center), answering as a service nobody is signed in to.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { callback(false); }
        public bool authenticated { get { return false; } }
        public string userName { get { return null; } }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Every report and load here answers at once, with false or an empty array, and the Show calls
    /// do nothing. In Unity these calls go through the active social platform.
    /// </summary>
    public static class Social
    {
        static readonly SocialPlatforms.ILocalUser s_localUser = new SocialPlatforms.LocalUser();

        public static SocialPlatforms.ILocalUser localUser { get { return s_localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
        public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) { callback(new SocialPlatforms.IAchievement[0]); }
        public static void LoadScores(string leaderboardID, Action<SocialPlatforms.IScore[]> callback) { callback(new SocialPlatforms.IScore[0]); }
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
    }
}
