using UnityEngine;

/// <summary>
/// The four labels are private and not serialized. Unity never assigns them, so code has to fill
/// them.
/// </summary>
public class UpgradeItemLockedBFF : MonoBehaviour
{
    private UILabel _collectionLabel;
    private UILabel _remainingNumberInCollectionLabel;
    private UILabel _UnlockAtLabel;
    private UILabel _remainingItemLabel;

    public void Init()
    {
    }

    public void SetShopItem(Valbezo.ShopItem upgradeShopItem)
    {
    }

    public void SetItemActive(bool state)
    {
    }
}
