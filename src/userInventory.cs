using System.Collections.Generic;

/// <summary>
/// Counts of the items the player owns, by label.
/// </summary>
public static class userInventory
{
	private static Dictionary<string, int> _items = new Dictionary<string, int>();

	public static int getNumberOf(string label)
	{
		int number;
		_items.TryGetValue(label, out number);
		return number;
	}

	public static void AddItem(string label, int number)
	{
		_items[label] = getNumberOf(label) + number;
	}
}
