/*
 * Shrinks the HUD and loading cameras to make room for a banner ad at the top of the screen. Each
 * OnGUI call reads the banner height ratio from a FakeAdsManager, if one exists. When that ratio
 * changes, both cameras get a rect recomputed from the one saved at enable. OnDisable puts the
 * saved rect back.
 */
using UnityEngine;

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

    // The cameras are the HUD's (above the banner) and the loading screen's; only the editor's fake banner needs drawing here
    private void OnEnable()
    {
        _hudCam = GetComponentInParent<Camera>();
        LoadingSceneManager loading = (LoadingSceneManager)FindObjectOfType(typeof(LoadingSceneManager));
        _loadingCam = loading != null ? loading.GetComponentInChildren<Camera>(true) : null;
        _currentCamRec = _hudCam.rect;
        _needsOnGUI = FindObjectOfType(typeof(FakeAdsManager)) != null;
        // -1 never equals a real ratio, so the first OnGUI applies the rect even when the ratio is
        // 0.
        _previousBannerAdsRatio = -1f;
    }

    private void OnDisable()
    {
        SetCamerasRect(_currentCamRec);
    }

    private void OnGUI()
    {
        // OnGUI can run several times a frame, and the manager is looked up on each call.
        FakeAdsManager fakeAds = (FakeAdsManager)FindObjectOfType(typeof(FakeAdsManager));
        float ratio = fakeAds != null && fakeAds._driver._isBannerDisplayed ? fakeAds._driver._BannerHeightRatio : 0f;
        if (ratio != _previousBannerAdsRatio)
        {
            // the cameras keep their bottom and lose the banner's height at the top
            _previousBannerAdsRatio = ratio;
            // Example: height 1 and ratio 0.1 give a diff of 0.1 and a height of 0.9; y is
            // unchanged, so the top tenth is freed.
            _curRatioDiff = _currentCamRec.height * ratio;
            _curRatioHeight = _currentCamRec.height - _curRatioDiff;
            SetCamerasRect(new Rect(_currentCamRec.x, _currentCamRec.y, _currentCamRec.width, _curRatioHeight));
        }
        if (_needsOnGUI && ratio > 0f)
        {
            // GUI coordinates start at the top left, so this strip covers the freed top of the
            // screen.
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height * ratio), _bannerPict);
        }
    }

    private void SetCamerasRect(Rect rect)
    {
        _hudCam.rect = rect;
        if (_loadingCam != null)
        {
            _loadingCam.rect = rect;
        }
    }
}
