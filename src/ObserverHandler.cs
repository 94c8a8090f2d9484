using System;

/// <summary>
/// Rebuilds the observed map when a mission is left.
/// </summary>
public class ObserverHandler
{
	/// <summary>
	/// The map the enemies' routes are worked out on is built anew when the paths of the next
	/// mission start.
	/// </summary>
	public void RecreateMap()
	{
		ValbezoPath.ResetDijkstra();
	}
}
