using UnityEngine;

/// <summary>
/// Receives the animator and animation a pooled bullet plays with.
/// </summary>
public class RemoteAnimatorInitialisation : MonoBehaviour
{
	public Animator animator;
	public new Animation animation;
}
