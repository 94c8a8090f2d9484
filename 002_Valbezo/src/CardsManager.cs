using System;

/// <summary>
/// Card selection offered during a mission.
/// </summary>
public class CardsManager
{
	public static readonly CardsManager instance = new CardsManager();

	public bool IsCardSelectionActivated()
	{
		throw new NotImplementedException();
	}
}
