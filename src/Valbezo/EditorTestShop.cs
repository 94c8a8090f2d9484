/*
 * Test shop with a fixed table of display prices keyed by in-app identifier, plus a static
 * purchase result. The table is a static readonly array of pairs. A static dictionary, empty at
 * start, is declared next to it for lookups by in-app name. Prices are plain strings ready to
 * show, so nothing here can sum, compare or convert them.
 */
using System.Collections.Generic;
using UnityEngine;
using Valbezo;
using Valbezo.Debug;

namespace Valbezo
{
	public partial class EditorTestShop : ShopDriver {
        /// <summary>
        /// Keys are reverse-domain in-app identifiers and values show a price with two decimals, a
        /// space and the euro sign, such as "1.39 €". A blank line separates two groups of entries,
        /// each with its own identifier prefix. Several identifiers share one price string, for
        /// example "10.77 €" and "150.78 €". Readonly stops the field from being reassigned, though
        /// each array slot can still be overwritten.
        /// </summary>
        static readonly KeyValuePair<string, string>[] _displayPrices = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.small", "1.39 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.joker", "1.39 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.x4", "7.99 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.dollar_pack_martini", "6.99 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.dollar_pack_bunker", "14.99 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.medium", "14.99 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.large", "24.99 €"),
            new KeyValuePair<string, string>("com.evnoro.solviria.inapp.huge", "44.99 €"),

            new KeyValuePair<string, string>("com.solviria.chinese1.1.businessman.pack.2", "10.77 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.businessman.pack.5", "43.08 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.businessman.pack.8", "150.78 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.affaire.2", "10.77 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.affaire.3", "17.24 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.affaire.4", "43.08 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.blanc", "1.39 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.faucheur", "7.21 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.finances", "150.78 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.mga_3_pk", "4.31 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.mga_pk_a", "4.07 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.mga_pk_a2", "4.07 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.mga_pk_d", "8.08 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.mga_pk_d2", "8.08 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.noir", "1.39 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.pk_2050", "6.46 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.pk_5050", "17.24 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.pk_x1_5", "10.77 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.pk_x1_5", "10.77 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.x1_3", "18.61 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.inapp.x1_50", "33.47 €"),
            new KeyValuePair<string, string>("com.solviria.chinese1.1.packmafia.3", "7.21 €"),
        };
        /// <summary>
        /// Static and empty at start. Indexing a missing key with [] throws KeyNotFoundException,
        /// while TryGetValue returns false.
        /// </summary>
        static Dictionary<string, string> _displayPriceByInAppName = new Dictionary<string, string>();
	
		/// <summary>
		/// Private static, so one result is shared by every instance and only EditorTestShop can
		/// change it; it starts unpaid, so a purchase is cancelled.
		/// </summary>
		private static PrivateShopInternalFacade.EPurchaseResult eResult = PrivateShopInternalFacade.EPurchaseResult.CANCEL;

        /// <summary>
        /// Calling it has no effect, since its body has no statements.
        /// </summary>
        public override void RestoreItems() { }

        public override bool Initialize()
        {
            foreach (KeyValuePair<string, string> displayPrice in _displayPrices)
            {
                _displayPriceByInAppName[displayPrice.Key] = displayPrice.Value;
            }
            return true;
        }

        /// <summary>
        /// Answers at once with eResult.
        /// </summary>
        public override void Buy(string inAppName)
        {
            PrivateShopInternalFacade.Instance.OnPurchaseCompleted(inAppName, (int)eResult);
        }

        /// <summary>
        /// Answers at once, with null for an in-app it has no price for.
        /// </summary>
        public override void GetLocalizedPrice(string inAppName, System.Action<string> priceReceived)
        {
            string price;
            _displayPriceByInAppName.TryGetValue(inAppName, out price);
            priceReceived(price);
        }
	}
}
