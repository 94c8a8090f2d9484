using System;

/// <summary>
/// Signals shown over the bunker at the start of a mission.
/// </summary>
public class SignalBunkerManagement
{
	public static readonly SignalBunkerManagement Instance = new SignalBunkerManagement();

	/// <summary>
	/// Nothing in the game shows a waiting signal over the bunker, so there is none to remove.
	/// </summary>
	public void RemoveWaitingSignalBunker()
	{
	}
}
