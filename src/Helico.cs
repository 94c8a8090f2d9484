using UnityEngine;

/// <summary>
/// The helicopter of a bombing run.
/// </summary>
public class Helico : MonoBehaviour
{
	public AbstractFx helicoRotorFeedback;
}
