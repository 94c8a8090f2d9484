using System;

/// <summary>
/// Rebuilds the observed map when a mission is left.
/// </summary>
public class ObserverHandler
{
	public void RecreateMap()
	{
		throw new NotImplementedException();
	}
}
