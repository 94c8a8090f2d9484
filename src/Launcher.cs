using UnityEngine;
using System;

/// <summary>
/// Hands out the helicopter that flies a bombing run.
/// </summary>
public class Launcher : MonoBehaviour
{
	private static Launcher _instance = null;

	private Helico _helico;

	public static Launcher getInstance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// The helicopter got by the last getHelico.
	/// </summary>
	public Helico Helico
	{
		get
		{
			return _helico;
		}
	}

	private void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Takes the helicopter held under the launcher and places it at position.
	/// </summary>
	public void getHelico(Vector3 position)
	{
		_helico = GetComponentInChildren<Helico>(true);
		if (_helico != null)
			_helico.transform.position = position;
	}
}
