using UnityEngine;

/// <summary>
/// Holds the sound effects weapons hand over.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance = null;

	public SimpleFx feedbacks;
	public Pool feedbackPool;
	public SimpleFx pickableFx;

	public static SoundManager getInstance
	{
		get
		{
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = this;
	}
}
