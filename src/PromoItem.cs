/*
 * Builds one page of a promotion from a PromoInfo. The PromoInfo holds a shop entry name and
 * optional title, subtitle and description labels, each a localisation key with a font size. It
 * also holds any number of extra sprites. Init receives the page number and total page count with
 * the info, and InitLabel applies one LabelInfo to a given transform.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;

public class PromoItem : MonoBehaviour
{
    public class SpriteInfo
    {
        public string atlasName;
        public string spriteName;
        /// <summary>
        /// Defaults to 0, and spriteName to null, when not set after construction.
        /// </summary>
        public int spriteDepth;

        public SpriteInfo()
        {
            // Every new SpriteInfo points at the shop icon atlas; a sprite from another atlas
            // needs atlasName overwritten after construction.
            this.atlasName = ShopEntry.IconAtlasName;
        }
    }

    public class LabelInfo
    {
        public string keyLoc;
        public float fontSize;

        public LabelInfo(string keyLoc, float fontSize)
        {
            this.keyLoc = keyLoc;
            this.fontSize = fontSize;
        }
    }

    public class PromoInfo
    {
        public string shopEntryName;

        public LabelInfo title;
        public LabelInfo subtitle;
        public LabelInfo description;

        public List<SpriteInfo> additionalSprites;

        public PromoInfo()
        {
            // The labels start null, so code reading a PromoInfo has to treat a null title,
            // subtitle or description as not set.
            title = null;
            subtitle = null;
            description = null;

            // Created here, so additionalSprites is empty but not null on a fresh PromoInfo.
            additionalSprites = new List<SpriteInfo>();
        }
    }

    public void Init(int page,
                     int totalPage,
                     PromoInfo info)
    {
        ShopEntry entry = Shop.kShopData[info.shopEntryName];
        GetComponentInChildren<SerializedPriceEntry>(true).ShopEntry = entry;
        transform.Find("Icon").GetComponent<UISprite>().spriteName = entry.GetTag("icon");
        InitLabel(transform.Find("Title"), info.title);
        InitLabel(transform.Find("Subtitle"), info.subtitle);
        InitLabel(transform.Find("Description"), info.description);
        foreach (SpriteInfo spriteInfo in info.additionalSprites)
        {
            GameObject spriteObject = new GameObject(spriteInfo.spriteName);
            spriteObject.transform.parent = transform;
            UISprite sprite = spriteObject.AddComponent<UISprite>();
            sprite.spriteName = spriteInfo.spriteName;
            sprite.depth = spriteInfo.spriteDepth;
        }
        transform.Find("Page").GetComponent<UILabel>().text = page + "/" + totalPage;
    }

    // A label the info has not set is hidden; the font size scales it.
    private void InitLabel(Transform t,
                           LabelInfo labelInfo)
    {
        t.gameObject.SetActive(labelInfo != null);
        if (labelInfo != null)
        {
            t.GetComponent<UILabel>().text = Localization.Get(labelInfo.keyLoc);
            t.localScale = new Vector3(labelInfo.fontSize, labelInfo.fontSize, 1f);
        }
    }
}
