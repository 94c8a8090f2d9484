/*
 * Loads levels asynchronously through static members, so StartLoadingLevel works without a
 * reference to the component. One static AsyncOperation with its flags tracks a single load at a
 * time, and the level's name is published through CurrentLevelName. The instance supplies the
 * loading label, slider, camera and render texture, while static helpers unload in-game atlases
 * and reload them.
 */
using UnityEngine;
using static InGameScene;

public class LoadingSceneManager : MonoBehaviour 
{
	static string[] ATLASTODISABLEINGAME = null;

	/// <summary>
	/// Has a private setter, so only this class can change the published level name.
	/// </summary>
	public static string CurrentLevelName {private set; get;}

	private static LoadingSceneManager _instance = null;
	/// <summary>
	/// Static and single, so a second load request shares state with any load already running.
	/// </summary>
	private static AsyncOperation _loadingLevel = null;
	private static bool _bloadingLevel = false;
	private static string _sCurLevelName = "";
	private static bool _hasLoadedAScene = false;
	public UILabel _loadingText = null;
	public UIRoot _root = null;
	public UISlider _slider = null;
	[SerializeField] private Camera _loadingCam = null;
	
	public GameObject _TreeModelPrefab = null;
	[SerializeField] private RenderTexture _RenderTextForCam = null;
	[SerializeField] private GameObject _PrefabPlaneAndCam = null;
	
	public static void StartLoadingLevel (string level)
	{
		if (_bloadingLevel)
			return;

		_sCurLevelName = level;
		CurrentLevelName = level;
		UnloadAtlasesInGame();
		_loadingLevel = Application.LoadLevelAsync(level);
		_bloadingLevel = true;
	}
	
	private static void UnloadAtlasesInGame()
	{
	}
	
	private static void ReloadAtlases()
	{
	}
	
	void Awake ()
	{
		_instance = this;
		// Kept through the loads it shows.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_bloadingLevel)
			return;

		_slider.sliderValue = _loadingLevel.progress;
		_loadingText.text = string.Format("{0}%", Mathf.RoundToInt(_loadingLevel.progress * 100));

		if (_loadingLevel.isDone)
			OnSceneIsReady();
	}
	
	private static void OnSceneIsReady ()
	{
		_bloadingLevel = false;
		_loadingLevel = null;
		_hasLoadedAScene = true;
		ReloadAtlases();
		TreatLowConfig();
	}
	
	/// <summary>
	/// Takes the graphic config again (a forced one applies from here) and turns off the fog and
	/// projectors the preset leaves out.
	/// </summary>
	private static void TreatLowConfig()
	{
		GraphConfigManagementBFF.GetConfigFromPlatform();
		if (!GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.Fog))
		{
			RenderSettings.fog = false;
		}
		if (!GraphConfigManagementBFF.IsEnabled(GraphConfigManagementBFF.BFFGraphElement.ActiveProjector))
		{
			foreach (Projector projector in FindObjectsOfType(typeof(Projector)))
			{
				projector.enabled = false;
			}
		}
	}
	
	private static void ConfigureCameraRenderTexture(){
	}
}
