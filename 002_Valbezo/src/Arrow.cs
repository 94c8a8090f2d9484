using UnityEngine;
using System;

/// <summary>
/// Target that bombing runs destroy.
/// </summary>
public class Arrow : MonoBehaviour
{
	public void Repool()
	{
		throw new NotImplementedException();
	}

	public void Dying()
	{
		throw new NotImplementedException();
	}
}
