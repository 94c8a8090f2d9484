using UnityEngine;
using System.Collections.Generic;

/// Management of the graph config, for the BFF project.
public static class GraphConfigManagementBFF{

	#region enums and const for the config
	/// <summary>
	/// Rendering features that can be switched. Each preset maps these features to on or off.
	/// </summary>
	public enum BFFGraphElement{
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

	static GraphConfigManagementBFF() {
		GetConfigFromPlatform();
	}

	public static bool IsEnabled(BFFGraphElement element) {
		return CurrentUsedConfig[element];
	}

	/// Call at the script creation and when we switch the graph
	public static void GetConfigFromPlatform() {
		// For each element in enum order, the lightest preset that still has it (0 = UltraHigh ... 5 = UltraLow).
		int[] lightestPreset = { 1, 2, 3, 1, 2, 1, 3, 5, 4, 0, 4 };
		Dictionary<BFFGraphElement, bool>[] presets = new Dictionary<BFFGraphElement, bool>[6];
		for (int preset = 0; preset < presets.Length; preset++) {
			presets[preset] = new Dictionary<BFFGraphElement, bool>();
			foreach (BFFGraphElement element in System.Enum.GetValues(typeof(BFFGraphElement))) {
				presets[preset][element] = preset <= lightestPreset[(int)element];
			}
		}
		UltraHighConfigDesc = presets[0];
		HighConfigDesc = presets[1];
		NormalPlusConfigDesc = presets[2];
		NormalConfigDesc = presets[3];
		LowConfigDesc = presets[4];
		UltraLowConfigDesc = presets[5];

		// The graphic level (5 is the richest) is the one chosen in the options, else the configured ideal, kept within the configured bounds.
		GalaxyConfig.GraphicLevelConfig graphics = GalaxyConfig.inst.appScreen.graphics;
		ValbezoGame.graphicLevel = Mathf.Clamp(ValbezoGame._Settings.GetStoredValue(Valbezo.Game.EEnvDict.E_ENV_DICT_SETTINGS, OptionsScreenEvents.kQualityKey, graphics.ideal), graphics.min, graphics.max);
		CurrentUsedConfig = new Dictionary<BFFGraphElement, bool>(presets[presets.Length - 1 - ValbezoGame.graphicLevel]);

		if (_AndroidModelWithRenderTextureCamera == null) {
			_AndroidModelWithRenderTextureCamera = new List<string>();
		}
		// These devices show the camera through a render texture.
		if (Application.platform == RuntimePlatform.Android && _AndroidModelWithRenderTextureCamera.Contains(SystemInfo.deviceModel)) {
			CurrentUsedConfig[BFFGraphElement.NativeCamera] = false;
		}
	}
}
