using System;

/// <summary>
/// Signals shown over the bunker at the start of a mission.
/// </summary>
public class SignalBunkerManagement
{
	public static readonly SignalBunkerManagement Instance = new SignalBunkerManagement();

	public void RemoveWaitingSignalBunker()
	{
		throw new NotImplementedException();
	}
}
