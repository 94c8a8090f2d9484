using UnityEngine;
using Valbezo;

/// <summary>
/// Console commands that pass straight through to DebugConsoleGameCenterHandler. None of them reads
/// the args array.
/// </summary>
public class DebugConsoleGameCenter : MonoBehaviour
{

	public void Initialize(object[] args)
	{
		DebugConsoleGameCenterHandler.Initialize();
	}

	public void IsSignedIn(object[] args)
	{
		DebugConsoleGameCenterHandler.IsSignedIn();
	}

	public void SignIn(object[] args)
	{
        // The sign-in result is written with MonoBehaviour.print, which is Unity's Debug.Log, not
        // the project's debug logger.
        DebugConsoleGameCenterHandler.Signin(result =>
        {
            print(result);
        });
	}

	/// <summary>
	/// The body is empty, so the command is accepted but does nothing.
	/// </summary>
	public void SignOut(object[] args)
	{
	}

	public void GetPlayerName(object[] args)
	{
		DebugConsoleGameCenterHandler.GetPlayerName();
	}

	public void ShowGameCenterUI(object[] args)
	{
        DebugConsoleGameCenterHandler.ShowGameCenterUI();
	}

	public void ShowAchievementsUI(object[] args)
	{
        DebugConsoleGameCenterHandler.ShowAchievementsUI(result =>
        {
            debug.Log(result);
        });
	}

	public void ShowAllLeaderboardsUI(object[] args)
	{
        DebugConsoleGameCenterHandler.ShowAllLeaderboardsUI(result =>
        {
            debug.Log(result);
        });
	}

	public void ShowLeaderboardsUI(object[] args)
	{
		DebugConsoleGameCenterHandler.ShowLeaderboardsUI();
	}

	public void UnlockAchievements(object[] args)
	{
        DebugConsoleGameCenterHandler.UnlockAchievements();
	}

	public void ReadLeaderboard(object[] args)
	{
        DebugConsoleGameCenterHandler.ReadLeaderboard();
	}

	public void IsAchievementUnlocked(object[] args)
	{
        DebugConsoleGameCenterHandler.IsAchievementUnlocked();
	}

	public void SubmitRanking(object[] args)
	{
        DebugConsoleGameCenterHandler.SubmitRanking();
	}
	/// <summary>
	/// Progress sync and restore go through the same handler as the other commands, with no
	/// arguments.
	/// </summary>
	public void WhisperSynchronizeProgress(object[] args)
	{
        DebugConsoleGameCenterHandler.WhisperSynchronizeProgress();
	}

	public void WhisperRestoreProgress(object[] args)
	{
        DebugConsoleGameCenterHandler.WhisperRestoreProgress();
	}
}
