/// <summary>
/// Easing curves used to move along splines.
/// </summary>
public static class Ease
{
	public enum Easing
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}
}
