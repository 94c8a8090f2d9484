using UnityEngine;
using System;

/// <summary>
/// Scene manager for effects: the no-shoot feedback kinds and stopping an effect.
/// </summary>
public class FXManager : MonoBehaviour
{
	public enum powerType
	{
		NO_AMMO,
		OUT_OF_RANGE,
		WEAK_SIGNAL
	}

	public enum EDeallocationPolicy
	{
		E_IMMEDIATE
	}

	/// <summary>
	/// Where and when the last explosion happened, for the cone detections.
	/// </summary>
	public class FakeMap
	{
		public Vector3 lastExplosionPosition;
		public float lastExplosionTimestamp;
	}

	public readonly FakeMap fakeMap = new FakeMap();

	private static FXManager _instance = null;

	public static FXManager getInstance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
		InGameScene.Instance.FXManagerInstance = this;
	}

	/// <summary>
	/// E_IMMEDIATE: the effect is gone at once.
	/// </summary>
	public void StopFx(GameObject fx, EDeallocationPolicy deallocationPolicy)
	{
		Destroy(fx);
	}
}
