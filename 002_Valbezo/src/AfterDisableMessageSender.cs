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
	private bool isEnable = false;

	private void OnEnable()
	{
		isEnable = true;
	}
	
	void LateUpdate()
	{
		if(isEnable == false)
		{
			target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
		
		isEnable = false;
	}
}
