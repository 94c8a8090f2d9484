/*
 * Level-up popup showing a PromoItem; it holds a target with finish and OK method names, the
 * previous PricePromo and the chosen ShopEntry.
 */
using Valbezo;
using Valbezo.Debug;
using UnityEngine;

public class PopupLevelUpPromo : AbstractValbezoPopup
{
    [SerializeField]
    private PromoItem _promoItem;
    private GameObject _target;
    private string _functionName;
    private string _functionNameOnOk;
    private bool _levelUp;
    private PricePromo _oldPromo;
    private ShopEntry _chosenEntry;

    public override void ShowPopup(object[] args)
    {
    }

    void CallOnFinish()
    {
    }

    public override void OnBackActionCalled()
    {
    }

    void OnClickOk()
    {
    }

    void OnClickArmory()
    {
    }
}
