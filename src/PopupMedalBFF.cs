/*
 * Shows a medal card. ShowPopup picks the medal sprites by comparing args[0] with EMedal names,
 * shows the victory aura if the medal was won, stores a callback target and method name, and hides
 * the OK button. UpdateSpecific adds unscaled time so the delay still runs while the game's time
 * scale is zero, and shows OK after _timeBeforeAllowOk seconds. OK, or back once OK is visible,
 * sends the callback message and then calls OnFinish.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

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
    [SerializeField]
    private float _timeBeforeAllowOk;
    [SerializeField]
    private GameObject _buttonOkGameObject;
    /// <summary>
    /// Reset to zero by each ShowPopup so the OK delay restarts for every medal.
    /// </summary>
    private float _timeAccu;
    private GameObject _target;
    private string _targetFunctionName;

    private void OnClickOK()
    {
        if (_target != null)
        {
            // SendMessage with default options logs an error if no component on the target has
            // that method.
            _target.SendMessage(_targetFunctionName);
        }
        OnFinish();
    }

    public override void UpdateSpecific()
    {
        _timeAccu += Time.unscaledDeltaTime;
        if (_timeAccu >= _timeBeforeAllowOk)
        {
            _buttonOkGameObject.SetActive(true);
        }
    }

    // args: medal (ScoreManager.EMedal name, also its title key), won, target, method name, description text
    public override void ShowPopup(object[] args)
    {
        string medal = (string)args[0];
        HideAndDisplayMedals(medal, (bool)args[1]);
        _target = (GameObject)args[2];
        _targetFunctionName = (string)args[3];
        Localiser.Instance.UpdateLocalize(titleLabel, medal);
        descLabel.text = (string)args[4];
        _timeAccu = 0f;
        _buttonOkGameObject.SetActive(false);
    }

    private void HideAndDisplayMedals(string medal, bool won)
    {
        // A medal string matching none of the three names hides all medal sprites.
        bool cross = medal == ScoreManager.EMedal.E_MEDAL_SERVICE_CROSS.ToString();
        bool star = medal == ScoreManager.EMedal.E_MEDAL_SERVICE_STAR.ToString();
        bool soldier = medal == ScoreManager.EMedal.E_MEDAL_SOLDIER_MEDAL.ToString();
        SetActiveIfNotNull(cross, _serviceCross);
        SetActiveIfNotNull(cross, _serviceCrossBackground);
        SetActiveIfNotNull(star, _serviceStar);
        SetActiveIfNotNull(star, _serviceStarBackground);
        SetActiveIfNotNull(soldier, _soldierMedal);
        SetActiveIfNotNull(soldier, _soldierMedalBackground);
        SetActiveIfNotNull(won, _victoryAura);
    }

    /// <summary>
    /// Medal and background sprites may be left unassigned in the inspector; those are skipped.
    /// </summary>
    private void SetActiveIfNotNull(bool active, UISprite sprite)
    {
        if (sprite != null)
        {
            sprite.gameObject.SetActive(active);
        }
    }

    public override void OnBackActionCalled()
    {
        // A back press is ignored until OK appears, so the delay also holds for back.
        if (_buttonOkGameObject.activeSelf)
        {
            OnClickOK();
        }
    }
}
