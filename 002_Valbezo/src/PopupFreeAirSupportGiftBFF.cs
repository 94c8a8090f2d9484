using UnityEngine;

/// <summary>
/// Free air-support gift popup. It holds one sprite per support kind, all set in the Inspector.
/// </summary>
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
    /// Not serialized, so it starts false for each new popup instance.
    /// </summary>
    private bool _bClosePopupCalled;

    private void OnClickOK()
    {
    }

    public override void ShowPopup(object[] args)
    {
    }

    public override void UpdateSpecific()
    {
    }

    public override void OnBackActionCalled()
    {
    }
}
