/*
 * Gives the debug console one command per call on the UserGameCenter singleton; this component
 * keeps no state. Queries answer on the console at once. The UI calls that take a callback log
 * their result when it arrives.
 */
using UnityEngine;
using Valbezo;

/// <summary>
/// Console commands that pass straight through to UserGameCenter, its answers shown on the console.
/// None of them reads the args array.
/// </summary>
public class DebugConsoleGameCenter : MonoBehaviour
{

	public void Initialize(object[] args)
	{
		UserGameCenter.Instance.Initialize();
	}

	public void IsSignedIn(object[] args)
	{
		// Answers at once, read from the singleton.
		DebugConsole.LogMessage("IsSignedIn: " + UserGameCenter.Instance.IsSignedIn());
	}

	public void SignIn(object[] args)
	{
        UserGameCenter.Instance.SignIn(result =>
        {
            // print goes to Unity's own log rather than through DebugConsole.LogMessage.
            print(result);
        });
	}

	public void SignOut(object[] args)
	{
		UserGameCenter.Instance.SignOut();
	}

	public void GetPlayerName(object[] args)
	{
		DebugConsole.LogMessage("GetPlayerName: " + UserGameCenter.Instance.GetPlayerName());
	}

	public void ShowGameCenterUI(object[] args)
	{
        UserGameCenter.Instance.ShowGameCenterUI();
	}

	public void ShowAchievementsUI(object[] args)
	{
        // The result arrives later through the callback and goes to debug.Log, not to
        // DebugConsole.
        UserGameCenter.Instance.ShowAchievementsUI(result =>
        {
            debug.Log(result);
        });
	}

	public void ShowAllLeaderboardsUI(object[] args)
	{
        UserGameCenter.Instance.ShowAllLeaderboardsUI(result =>
        {
            debug.Log(result);
        });
	}

	public void ShowLeaderboardsUI(object[] args)
	{
		UserGameCenter.Instance.ShowLeaderboardsUI();
	}

	public void UnlockAchievements(object[] args)
	{
        UserGameCenter.Instance.UnlockAchievements();
	}

	public void ReadLeaderboard(object[] args)
	{
        UserGameCenter.Instance.ReadLeaderboard();
	}

	public void IsAchievementUnlocked(object[] args)
	{
        DebugConsole.LogMessage("IsAchievementUnlocked: " + UserGameCenter.Instance.IsAchievementUnlocked());
	}

	public void SubmitRanking(object[] args)
	{
        UserGameCenter.Instance.SubmitRanking();
	}
	public void WhisperSynchronizeProgress(object[] args)
	{
        UserGameCenter.Instance.WhisperSynchronizeProgress();
	}

	public void WhisperRestoreProgress(object[] args)
	{
        UserGameCenter.Instance.WhisperRestoreProgress();
	}
}
