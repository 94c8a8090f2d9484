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
	void Start () { }
 
	// Update is called once per frame
	void Update () {}
	
	void OnGUI()
	{
	}
}
