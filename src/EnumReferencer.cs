/// <summary>
/// Hands out enum values by reference to their type.
/// </summary>
public class EnumReferencer
{
	public static readonly EnumReferencer Instance = new EnumReferencer();

	public T EnumOf<T>(T value)
	{
		return value;
	}
}
