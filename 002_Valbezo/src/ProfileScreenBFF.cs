using System.Collections.Generic;
using UnityEngine;

public class ProfileScreenBFF : MonoBehaviour
{
    [SerializeField]
    private GameObject _statsButton;
    /// <summary>
    /// Both lists are set in the Inspector. Nothing in their types keeps their lengths or order
    /// aligned.
    /// </summary>
    [SerializeField]
    private List<GameObject> _deactivateOnAndroid;
    [SerializeField]
    private List<string> _deactivateOnAndroidKeyLoc;
    [SerializeField]
    private LeaderboardsScreen _leaderboardsScreen;
    [SerializeField]
    private AchievementsScreenBFF _achievementsScreen;

    private void onSwitchMiddle()
    {
    }

    public void HandleGameCenterButtons()
    {
    }

    private void onSwitchFinished()
    {
    }

    private void OnOpenAchievements()
    {
    }

    /// <summary>
    /// Private helper that takes the leaderboard as a Valbezo.ELeaderboardsBFF value.
    /// </summary>
    private void OpenCustomLeaderboard(Valbezo.ELeaderboardsBFF leaderboard)
    {
    }

    private void OnOpenLeaderboardCampaign()
    {
    }

    private void OnOpenLeaderboardElite()
    {
    }

    private void OnOpenLeaderboardSurvival()
    {
    }
}
