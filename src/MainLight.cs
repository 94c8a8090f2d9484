/*
 * Light component with Awake and OnDestroy hooks and a static InGameSceneAccessor shared by every
 * instance.
 */
using UnityEngine;
using static InGameScene;

public class MainLight : MonoBehaviour {
	
	public MainLight()
	{
	}

	void OnDestroy(){
		_accessor.DismissAccessor();
	}
	
	private static InGameSceneAccessor _accessor = null;
	void Awake(){
		_accessor = new InGameSceneAccessor();
		InGameScene.Instance.MainLightInstance = this;
	}
	
}
