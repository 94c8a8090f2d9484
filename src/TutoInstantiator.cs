/*
 * Chooses at scene start between opening a tutorial prefab, running a forced tutorial, and waiting
 * for the scene to be ready; later it chooses between a tutorial window and launching the waves.
 * Awake registers it with WaveManager and InGameScene, and OnDestroy removes that registration and
 * the ready subscription.
 */
using UnityEngine;

/// <summary>
/// Tutorial entry point. Instantiates next tutorial prefab or waves prefab.
/// </summary>
public class TutoInstantiator : MonoBehaviour
{
    [SerializeField]
    private bool _forceTuto = false;
    
    [SerializeField]
    private EForcedTuto _forcedNextTuto = EForcedTuto.E_NONE;
    
    [SerializeField]
    private GameObject _tutoFirstMissionPrefab;
    [SerializeField]
    private GameObject _tutoSecondMissionPrefab;
    [SerializeField]
    private GameObject _tutoThirdMissionPrefab;
    [SerializeField]
    private GameObject _tutoVisibilityAndDestructiblePrefab;
    [SerializeField]
    private GameObject _tutoCoverPrefab;
    [SerializeField]
    private GameObject _tutoGoodByPrefab;
    [SerializeField]
    private GameObject _tutoMachineGunPrefab;
    [SerializeField]
    private GameObject _tutoDedeLaBraisePrefab;
    [SerializeField]
    private GameObject _tutoAutoFirePrefab;

    [System.Serializable]
    private enum EForcedTuto
    {
        E_NONE,
        E_FORCED_TUTO_GOOD_BY,
        E_NO_BASE_TUTO_AND_GOOD_BY_IMPOSSIBLE,
    }
	
     /// <summary>
	/// Accessor to get all inGame scene
	/// </summary>
	private static InGameScene.InGameSceneAccessor _accessor = null;

    private void OnDestroy()
    {
        // Clears the reference only if it still points here, so a newer instance's registration
        // survives.
        if (WaveManager.Instance != null && WaveManager.Instance.tutoInstantiator == this)
            WaveManager.Instance.tutoInstantiator = null;
        // Removing an absent handler does nothing, so this line is valid even when Start never
        // subscribed.
        WaveManager.SceneIsReadyEvent -= this.LaunchWaves;
    }
    private void Awake()
    {
        WaveManager.Instance.tutoInstantiator = this;
        InGameScene.Instance.TutoInstantiatorInstance = this;
    }

    private void Start()
    {
        // The first training mission's tutorial starts the waves itself; the second one's runs along
        // the waves. Else the forced tutorial opens now, to hear the scene get ready, and the waves
        // wait for the wave manager's start.
        if (TutoManager.ShouldLaunchTutoMission1)
            Instantiate(_tutoFirstMissionPrefab);
        else if (TutoManager.ShouldLaunchTutoMission2)
        {
            Instantiate(_tutoSecondMissionPrefab);
            WaveManager.SceneIsReadyEvent += this.LaunchWaves;
        }
        else if (_forceTuto)
            LaunchWaveOrNextTuto(false);
        else
            WaveManager.SceneIsReadyEvent += this.LaunchWaves;
    }

    private void LaunchWaves()
    {
        LaunchWaveOrNextTuto(false);
    }

    public void LaunchWaveOrNextTuto(bool fromBaseTuto)
    {
        // _forceTuto works once: the first call opens the DedeLaBraise tutorial and clears the
        // flag, so later calls go to the other branches.
        if (_forceTuto)
        {
            _forceTuto = false;
            WindowControlWeapon.Instance.OpenDedeLaBraiseTuto();
        }
        else if (fromBaseTuto)
        {
            // After a base tutorial, E_NO_BASE_TUTO_AND_GOOD_BY_IMPOSSIBLE launches the wave,
            // while E_NONE and E_FORCED_TUTO_GOOD_BY open the good-by tutorial.
            if (_forcedNextTuto == EForcedTuto.E_NO_BASE_TUTO_AND_GOOD_BY_IMPOSSIBLE)
            {
                WaveManager.Instance.LaunchWave();
            }
            else
            {
                WindowControlWeapon.Instance.OpenGoodByTuto();
            }
        }
        else
        {
            // In any other case, only E_FORCED_TUTO_GOOD_BY opens the good-by tutorial; the other
            // values launch the wave.
            if (_forcedNextTuto == EForcedTuto.E_FORCED_TUTO_GOOD_BY)
                WindowControlWeapon.Instance.OpenGoodByTuto();
            else
                WaveManager.Instance.LaunchWave();
        }
    }
}
