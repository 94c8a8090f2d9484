using UnityEngine;
using System.Collections.Generic;
public class ShootZone : DestinationZone
{
	[SerializeField]
	private bool                                 isCover;
	
	/// <summary>
	/// A HashSet, so registering the same feedback twice keeps a single entry.
	/// </summary>
	private HashSet<CoverFeedback> _coverFeedbacks;

	/// <summary>
	/// Shared outline factor every playing cover feedback shows.
	/// </summary>
	public static float currentCoverFeedbackValue;

	public bool IsCover {
		get { return isCover; }
	}

	public void RegisterCoverFeedback(CoverFeedback feedback) {
		if (_coverFeedbacks == null) {
			_coverFeedbacks = new HashSet<CoverFeedback>();
		}
		_coverFeedbacks.Add(feedback);
	}
	
	#region Unity Callback Functions
	
	// The cover feedbacks below may start first: RegisterCoverFeedback creates the set.
	protected override void ExtraStart()
	{
	}

	public void LaunchCoverFeedback(){
		if (_coverFeedbacks == null) {
			return;
		}
		CoverFeedbackManager.Instance.RestartOutline();
		foreach (CoverFeedback feedback in _coverFeedbacks) {
			feedback.LaunchFeedback();
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = isCover ? Color.blue : Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
	#endregion
}
