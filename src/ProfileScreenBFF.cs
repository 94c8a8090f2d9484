/*
 * Drives the profile menu. On the middle of a switch on Android, it hides each listed object and
 * relabels it from its paired key, then sends an analytics view. When the switch finishes, it
 * shows the stats button. The achievements button opens the iPhone UserGameCenter UI or the
 * in-game achievements screen. The three leaderboard buttons open one shared leaderboard screen,
 * titled for Campaign, Elite or Survival.
 */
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
        if (Application.platform == RuntimePlatform.Android)
        {
            // Entries are paired by index. If there are fewer keys than objects, the extra objects
            // are only hidden. Keys beyond the object count are never read.
            for (int i = 0; i < _deactivateOnAndroid.Count; i++)
            {
                _deactivateOnAndroid[i].SetActive(false);
                if (i < _deactivateOnAndroidKeyLoc.Count)
                {
                    _deactivateOnAndroid[i].GetComponentInChildren<UILabel>(true).text = Localization.Get(_deactivateOnAndroidKeyLoc[i]);
                }
            }
        }
        Valbezo.Analytics.Instance.SendView("menu/profileMenu");
    }

    public void HandleGameCenterButtons()
    {
    }

    private void onSwitchFinished()
    {
        _statsButton.SetActive(true);
    }

    private void OnOpenAchievements()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Valbezo.UserGameCenter.Instance.ShowAchievementsUI();
        }
        else
        {
            NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, _achievementsScreen.GetComponent<UIPanel>(), ETransitionType.Movement);
        }
    }

    /// <summary>
    /// Private helper that takes the leaderboard as a Valbezo.ELeaderboardsBFF value.
    /// </summary>
    private void OpenCustomLeaderboard(Valbezo.ELeaderboardsBFF leaderboard)
    {
        // The title is set before the switch, so the screen shows the right leaderboard as it
        // appears.
        _leaderboardsScreen.setTitle(leaderboard);
        NavigationManager.LaunchSwitchStatic(NavigationManager.CurrentScreen, _leaderboardsScreen.GetComponent<UIPanel>(), ETransitionType.Movement);
    }

    private void OnOpenLeaderboardCampaign()
    {
        OpenCustomLeaderboard(Valbezo.ELeaderboardsBFF.Campaign);
    }

    private void OnOpenLeaderboardElite()
    {
        OpenCustomLeaderboard(Valbezo.ELeaderboardsBFF.Elite);
    }

    private void OnOpenLeaderboardSurvival()
    {
        OpenCustomLeaderboard(Valbezo.ELeaderboardsBFF.Survival);
    }
}
