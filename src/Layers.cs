/// <summary>
/// Names of the scene layers.
/// </summary>
public static class Layers
{
	public const string SHADED_OBJECTS = "ShadedObjects";
}
