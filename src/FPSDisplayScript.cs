/*
 * Shows frames per second through OnGUI in a configurable GUIStyle, keeping a time mark and the
 * current and last counts.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour {	
	private float timeA;
	public int fps;
	public int lastFPS;
	
	public GUIStyle textStyle;
	
	// Use this for initialization
	void Start () {
		timeA = Time.realtimeSinceStartup;
	}
 
	// Update is called once per frame: the frames of each real second are published as lastFPS.
	void Update () {
		++fps;
		if (Time.realtimeSinceStartup - timeA >= 1)
		{
			lastFPS = fps;
			fps = 0;
			timeA = Time.realtimeSinceStartup;
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 100, 25), "FPS: " + lastFPS, textStyle);
	}
}
