/*
 * Rating popup with yes and no choices, built on AbstractValbezoPopup.
 */
using UnityEngine;

public class RaterPopupBFF : AbstractValbezoPopup
{
    // Once rated, the player is not asked again
    public const string kRatedKey = "RaterPopupRated";

    void OnClickNo()
    {
        OnFinish();
    }

    void OnClickYes()
    {
        Valbezo.RateThisApp.Instance.LaunchRateThisApp();
        PlayerPrefs.SetInt(kRatedKey, 1);
        PlayerPrefs.Save();
        OnFinish();
    }

    public override void ShowPopup(object[] args)
    {
    }

    public override void OnBackActionCalled()
    {
        OnClickNo();
    }
}
