using System.Collections.Generic;

/// <summary>
/// The constructor is private, so instances can only be created inside this class. The setter and
/// SetOverrideVariable have empty bodies.
/// </summary>
public class BuildConfigVariables
{
	Dictionary<string, string> _overridedDictionnary;
	
	private BuildConfigVariables()
	{
	}
	
	private static BuildConfigVariables _instance = null;
	
	public string this[string variableName]
	{
		set
		{
		}
	}
	
	public void SetOverrideVariable(string variableName, string variableValue)
	{
	}
}
