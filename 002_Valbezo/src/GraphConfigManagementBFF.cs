using UnityEngine;
using System.Collections.Generic;

/// Management of the graph config, for the BFF project.
public static class GraphConfigManagementBFF{

	#region enums and const for the config
	/// <summary>
	/// Rendering features that can be switched. Each preset maps these features to on or off.
	/// </summary>
	private enum BFFGraphElement{
		Cocotte,
		Water,
		SpriteShadow,
		SoldierSecondMesh,
		GrassBillBoard,
		TerrainHighDef,
		Fog,
		NativeCamera,
		NativeTextureRes,
		LightHighDef,
		ActiveProjector
	}

	/// <summary>
	/// The preset in use right now.
	/// </summary>
	private static Dictionary<BFFGraphElement, bool> CurrentUsedConfig;

	/// <summary>
	/// Presets from richest to lightest: UltraHigh, High, NormalPlus, Normal, Low, UltraLow.
	/// </summary>
	private static Dictionary<BFFGraphElement, bool> UltraHighConfigDesc;

	private static Dictionary<BFFGraphElement, bool> HighConfigDesc;

	/// High-Normal config
	private static Dictionary<BFFGraphElement, bool> NormalPlusConfigDesc;

	private static Dictionary<BFFGraphElement, bool> NormalConfigDesc;

	/// The config which is under normal
	private static Dictionary<BFFGraphElement, bool> LowConfigDesc;

	/// The most light config (under Low)
	private static Dictionary<BFFGraphElement, bool> UltraLowConfigDesc;
	#endregion

	private static List<string> _AndroidModelWithRenderTextureCamera = null;	

	/// Call at the script creation and when we switch the graph
	private static void GetConfigFromPlatform() {
		
	}
}
