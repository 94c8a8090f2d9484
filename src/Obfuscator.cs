using System;

/// <summary>
/// Reads values the game stores hidden.
/// </summary>
public static class Obfuscator
{
	public static bool decrypt(string value)
	{
		throw new NotImplementedException();
	}
}
