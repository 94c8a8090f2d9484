using UnityEngine;

/// <summary>
/// Ad banner. The camera, ratio and rect state is not serialized and starts at defaults.
/// </summary>
public class TopBannerAdsBFF : MonoBehaviour
{
    private Camera _hudCam;
    private Camera _loadingCam;
    private float _curRatioHeight;
    private float _curRatioDiff;
    private bool _needsOnGUI;
    private Rect _currentCamRec;
    private float _previousBannerAdsRatio;
    [SerializeField]
    private Texture _bannerPict;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Unity may call OnGUI several times per frame, once per GUI event, so any work done here
    /// repeats.
    /// </summary>
    private void OnGUI()
    {
    }
}
