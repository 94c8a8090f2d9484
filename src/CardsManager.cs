using System;

/// <summary>
/// Card selection offered during a mission.
/// </summary>
public class CardsManager
{
	public static readonly CardsManager instance = new CardsManager();

	private bool _cardSelectionActivated;

	/// <summary>
	/// While the player picks a card the waves wait.
	/// </summary>
	public bool IsCardSelectionActivated()
	{
		return _cardSelectionActivated;
	}
}
