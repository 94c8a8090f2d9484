/*
 * Level-up popup showing a PromoItem; it holds a target with finish and OK method names, the
 * previous PricePromo and the chosen ShopEntry.
 */
using Valbezo;
using Valbezo.Debug;
using System.Collections.Generic;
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

    /// <summary>
    /// The temporary promo on the offered entry, in percent off its price.
    /// </summary>
    const int kPromoPercentOff = 20;

    /// <summary>
    /// args: the target to call back, its finish and OK method names, and whether the player
    /// ranked up. One entry the player can buy is offered at a promo price until the popup closes.
    /// </summary>
    public override void ShowPopup(object[] args)
    {
        _target = (GameObject)args[0];
        _functionName = (string)args[1];
        _functionNameOnOk = (string)args[2];
        _levelUp = (bool)args[3];
        List<ShopEntry> offers = new List<ShopEntry>(Shop.kShopData.Values).FindAll(entry => entry is IShopEntryBuyableWithVirtualMoney && ((IShopEntryBuyableWithVirtualMoney)entry).Buyable);
        _chosenEntry = offers[Random.Range(0, offers.Count)];
        IShopEntryBuyableWithVirtualMoney offer = (IShopEntryBuyableWithVirtualMoney)_chosenEntry;
        _oldPromo = offer.Promo;
        offer.Promo = new PercentPricePromo(PromoPeriod.Parse(System.DateTime.Now.ToString("yyyy-MM-dd")), kPromoPercentOff);
        PromoItem.PromoInfo info = new PromoItem.PromoInfo();
        info.shopEntryName = _chosenEntry.Id;
        _promoItem.Init(0, 1, info);
    }

    void CallOnFinish()
    {
        ((IShopEntryBuyableWithVirtualMoney)_chosenEntry).Promo = _oldPromo;
        _target.SendMessage(_functionName);
        OnFinish();
    }

    public override void OnBackActionCalled()
    {
        CallOnFinish();
    }

    void OnClickOk()
    {
        _functionName = _functionNameOnOk;
        CallOnFinish();
    }

    void OnClickArmory()
    {
        CallOnFinish();
    }
}
