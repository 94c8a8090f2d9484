/*
 * Debug component reporting loaded textures, audio and GameObjects through OnGUI, with an atlas
 * unload action. A static instance field tracks the active copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetectLeaks : MonoBehaviour 
{
	private static DetectLeaks instance = null;
	
	void Awake ()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 150, 30), "Textures"))
			ListLoadedTextures();
		if (GUI.Button(new Rect(10, 50, 150, 30), "Atlases"))
			UnloadAtlas();
		if (GUI.Button(new Rect(10, 90, 150, 30), "Audio"))
			ListLoadedAudio();
		if (GUI.Button(new Rect(10, 130, 150, 30), "GameObjects"))
			ListLoadedGameObjects();
	}
	
	// List loaded textures that have a reference count of 1
	// (not referenced)
	void ListLoadedTextures()
	{
		DebugConsoleLeaks.ListLoadedTextures(null);
	}
	
	void UnloadAtlas()
	{
		DebugConsoleLeaks.UnloadAtlas(null);
	}
	
	void ListLoadedAudio ()
	{
		DebugConsoleLeaks.ListLoadedAudio(null);
	}

	void ListLoadedGameObjects ()
	{
		DebugConsoleLeaks.ListLoadedGameObjects(null);
	}
}
