using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Medal popup. Each medal has a sprite and a background, and there is a shared aura sprite.
/// </summary>
public class PopupMedalBFF : AbstractValbezoPopup
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descLabel;
    [SerializeField]
    private UISprite _serviceCross;
    [SerializeField]
    private UISprite _serviceCrossBackground;
    [SerializeField]
    private UISprite _serviceStar;
    [SerializeField]
    private UISprite _serviceStarBackground;
    [SerializeField]
    private UISprite _soldierMedal;
    [SerializeField]
    private UISprite _soldierMedalBackground;
    [SerializeField]
    private UISprite _victoryAura;
    /// <summary>
    /// Inspector-set float compared against _timeAccu, which is not serialized and starts at 0.
    /// </summary>
    [SerializeField]
    private float _timeBeforeAllowOk;
    [SerializeField]
    private GameObject _buttonOkGameObject;
    private float _timeAccu;
    private GameObject _target;
    private string _targetFunctionName;

    private void OnClickOK()
    {
    }

    public override void UpdateSpecific()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    /// <summary>
    /// The medal arrives as a string rather than ScoreManager.EMedal, so the compiler does not
    /// check its value.
    /// </summary>
    private void HideAndDisplayMedals(string medal, bool won)
    {
    }

    private void SetActiveIfNotNull(bool active, UISprite sprite)
    {
    }

    public override void OnBackActionCalled()
    {
    }
}
