/*
 * Static console commands that list what is loaded in memory, by type.
 * Resources.FindObjectsOfTypeAll also returns inactive objects and assets not placed in any scene.
 * Each command logs every name, with the count at the start or the end.
 */
using UnityEngine;



public class DebugConsoleLeaks : MonoBehaviour {
	public static void ListLoadedTextures(object[] args)
	{
		debug.Log("Begin Textures ||||");
		Object[] textures =  Resources.FindObjectsOfTypeAll(typeof(Texture));
		
		foreach (Texture texture in textures)
			debug.Log(texture.name);
		debug.Log("End Textures |||| " + textures.Length);
	}
	
	/// <summary>
	/// Only logs the count and names of loaded atlases; nothing is unloaded.
	/// </summary>
	public static void UnloadAtlas(object[] args)
	{
		UIAtlas[] atlasses = (UIAtlas[]) Resources.FindObjectsOfTypeAll(typeof(UIAtlas));
		debug.Log("Atlasse List : " + atlasses.Length);
		foreach (UIAtlas atlas in atlasses)
			debug.Log(atlas.name);
	}
	
	public static void ListLoadedAudio(object[] args)
	{
		debug.Log("Begin Audio clip ||||");
		Object[] lstAudio =  Resources.FindObjectsOfTypeAll(typeof(AudioClip));
		
		foreach (AudioClip audio in lstAudio)
			debug.Log(audio.name);
		debug.Log("End Audio clip |||| " + lstAudio.Length);
	}
	
	public static void ListLoadedGameObjects(object[] args)
	{
		debug.Log("Begin Wee ||||");
		Object[] lstGameObject =  Resources.FindObjectsOfTypeAll (typeof (GameObject));
		
		foreach (GameObject go in lstGameObject)
			debug.Log(go.name);
		debug.Log("End Wee |||| " + lstGameObject.Length);
	}

}
