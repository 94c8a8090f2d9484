/// <summary>
/// An item that changes the gameplay while it is activated.
/// </summary>
public abstract class GameplayItem
{
	public enum ItemName
	{
		STEALTH
	}

	public bool Activated;

	public abstract ItemName Name();
}
