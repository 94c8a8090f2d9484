using UnityEngine;

/// <summary>
/// Behaviour of an enemy unit: its spawn point and spawn configurations.
/// </summary>
public class BaseEnemyBehavior : MonoBehaviour
{
	[System.Serializable]
	public class SpawnParams
	{
		public float fireDelay;
	}

	[System.Serializable]
	public class SpawnConfig
	{
		[SerializeField]
		private SpawnParams _params;

		public SpawnParams getParams()
		{
			return _params;
		}
	}

	public SpawnConfig[] spawnConfig;

	public Vector3 _spawnPoint;
}
