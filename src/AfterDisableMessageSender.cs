/*
 * Sends functionName to target on every LateUpdate not preceded by an OnEnable since the previous
 * one. The frame of enabling is skipped and every later frame sends; DontRequireReceiver avoids an
 * error when no method matches.
 */
using UnityEngine;

public class AfterDisableMessageSender : MonoBehaviour 
{
	[SerializeField]
	private GameObject target;
	[SerializeField]
	private string functionName;
	private bool justEnabled = false;

	private void OnEnable()
	{
		justEnabled = true;
	}
	
	void LateUpdate()
	{
		if(justEnabled == false)
		{
			target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
		
		justEnabled = false;
	}
}
