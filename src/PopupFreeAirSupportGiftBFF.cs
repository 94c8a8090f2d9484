/*
 * Shows which free air-support drop the player was given. ShowPopup reads the drop type, turns on
 * only the matching sprite and localises both labels from the enum name. OK and back both go
 * through OnClickOK, which uses a flag so OnFinish runs once per showing. ShowPopup clears that
 * flag again for the next showing.
 */
using UnityEngine;

public class PopupFreeAirSupportGiftBFF : AbstractValbezoPopup
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descLabel;
    [SerializeField]
    private UISprite airSupportExplosive;
    [SerializeField]
    private UISprite airSupportBurn;
    [SerializeField]
    private UISprite airSupportAmmo;
    [SerializeField]
    private UISprite airSupportHealth;
    [SerializeField]
    private UISprite airSupportSupplies;
    /// <summary>
    /// Set by the first close so a second OK or back press during the closing does not call
    /// OnFinish again.
    /// </summary>
    private bool _bClosePopupCalled;

    private void OnClickOK()
    {
        if (_bClosePopupCalled)
        {
            return;
        }
        _bClosePopupCalled = true;
        OnFinish();
    }

    // args: the AirSupportManager.EDropType given; its name is the title key, plus "_DESC" the description key
    public override void ShowPopup(object[] args)
    {
        // args[0] must be a boxed EDropType or the cast throws; a drop type other than these five
        // leaves every sprite hidden.
        AirSupportManager.EDropType dropType = (AirSupportManager.EDropType)args[0];
        airSupportSupplies.gameObject.SetActive(dropType == AirSupportManager.EDropType.AIR_SUPPORT_SUPPLIES);
        airSupportHealth.gameObject.SetActive(dropType == AirSupportManager.EDropType.AIR_SUPPORT_FIELD_REPAIR);
        airSupportAmmo.gameObject.SetActive(dropType == AirSupportManager.EDropType.AIR_SUPPORT_AMMO);
        airSupportExplosive.gameObject.SetActive(dropType == AirSupportManager.EDropType.AIR_SUPPORT_AREA_BOMBING);
        airSupportBurn.gameObject.SetActive(dropType == AirSupportManager.EDropType.AIR_SUPPORT_INCENDIARY_BOMBING);
        Localiser.Instance.UpdateLocalize(titleLabel, dropType.ToString());
        Localiser.Instance.UpdateLocalize(descLabel, dropType.ToString() + "_DESC");
        // Cleared last so this showing can be closed once.
        _bClosePopupCalled = false;
    }

    public override void UpdateSpecific()
    {
    }

    public override void OnBackActionCalled()
    {
        OnClickOK();
    }
}
