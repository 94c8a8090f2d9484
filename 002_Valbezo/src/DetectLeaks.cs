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
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnGUI()
	{
	}
	
	// List loaded textures that have a reference count of 1
	// (not referenced)
	void ListLoadedTextures()
	{
	}
	
	void UnloadAtlas()
	{
	}
	
	void ListLoadedAudio ()
	{
	}

	void ListLoadedGameObjects ()
	{
	}
}
