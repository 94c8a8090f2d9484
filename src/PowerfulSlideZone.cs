using UnityEngine;

/// <summary>
/// Zone that takes the drag of a loaded power.
/// </summary>
public class PowerfulSlideZone : MonoBehaviour
{
	private bool _inputEnabled;

	public bool EnableInput
	{
		set
		{
			_inputEnabled = value;
		}
	}
}
