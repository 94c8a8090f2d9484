using System.Collections.Generic;

/// <summary>
/// Build-config variables overridden at run time. The constructor is private, so the one instance
/// is made here.
/// </summary>
public class BuildConfigVariables
{
	Dictionary<string, string> _overridedDictionnary;
	
	private BuildConfigVariables()
	{
		_overridedDictionnary = new Dictionary<string, string>();
	}
	
	private static BuildConfigVariables _instance = null;

	public static BuildConfigVariables Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BuildConfigVariables();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// The overriding value, else the build's own value (null when the build has none).
	/// </summary>
	public string this[string variableName]
	{
		get
		{
			string variableValue;
			if (!_overridedDictionnary.TryGetValue(variableName, out variableValue))
			{
				variableValue = Valbezo.PlatformBridge.Instance.GetBuildConfigVariable(variableName);
			}
			return variableValue;
		}
		set
		{
			SetOverrideVariable(variableName, value);
		}
	}
	
	public void SetOverrideVariable(string variableName, string variableValue)
	{
		_overridedDictionnary[variableName] = variableValue;
	}
}
