/*
 * Fills a locked-upgrade card. Init finds four labels by child name and must run before
 * SetShopItem. SetShopItem takes the weapon from the upgrade id, counts that weapon's unowned
 * upgrades, and shows the rank needed and how many ranks remain.
 */
using UnityEngine;

public class UpgradeItemLockedBFF : MonoBehaviour
{
    private UILabel _collectionLabel;
    private UILabel _remainingNumberInCollectionLabel;
    private UILabel _UnlockAtLabel;
    private UILabel _remainingItemLabel;

    public void Init()
    {
        _collectionLabel = Utils.FindInChildren<UILabel>(this, "Collection");
        _remainingNumberInCollectionLabel = Utils.FindInChildren<UILabel>(this, "RemainingInCollection");
        _UnlockAtLabel = Utils.FindInChildren<UILabel>(this, "UnlockAt");
        _remainingItemLabel = Utils.FindInChildren<UILabel>(this, "RemainingItem");
    }

    public void SetShopItem(Valbezo.ShopItem upgradeShopItem)
    {
        // An upgrade waits for its weapon: the weapon's name, its upgrades not owned, and the rank it needs.
        string weaponName = upgradeShopItem.Id.Substring(0, upgradeShopItem.Id.IndexOf('.'));
        int remaining = 0;
        foreach (Valbezo.ShopEntry entry in Valbezo.Shop.kShopData.Values)
        {
            // Any entry with this prefix is cast to ShopItem; the weapon's own id has no dot, so
            // it is not counted.
            if (entry.Id.StartsWith(weaponName + ".") && ((Valbezo.ShopItem)entry).OwnedCount == 0)
            {
                remaining++;
            }
        }
        int rank = WeaponItemLockedBFF.RankNeeded(Valbezo.Shop.kShopData[weaponName]);
        _collectionLabel.text = Localization.Get(weaponName);
        _remainingNumberInCollectionLabel.text = remaining.ToString();
        _UnlockAtLabel.text = Localization.Get(StaticGameData.levels[rank].levelKeyLoc);
        // Example: rank 5 at level index 3 shows 2; at or past the rank it shows 0.
        _remainingItemLabel.text = Mathf.Max(0, rank - ScoreManager.LevelIndex).ToString();
    }

    public void SetItemActive(bool state)
    {
        gameObject.SetActive(state);
    }
}
