/*
 * Tests the shop's catalogue, money, prices and purchases, and the screens built on them,
 * restarting the shop between steps to check what is persisted. NewRun drops the Shop,
 * PrivateShopInternalFacade and UserSettings singletons and points the shop's server at a
 * temporary folder. A test can write a newer catalogue into that folder or start from an empty
 * one, and Catalogue writes a local catalogue first. Widgets and popups are assembled in code by
 * private field name and kept inactive until wired. They are then driven by frame steps, clicks
 * and the messages the engine and store would send.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Valbezo.Game;
using Xunit;

namespace Valbezo.Tests
{
    public class ShopTests : IDisposable
    {
        /// <summary>
        /// Read once when the class is first used, so Dispose can put back the server URL that
        /// every NewRun changes.
        /// </summary>
        static readonly string s_serverUrl = Shop.ServerUrl;

        // The next tests start with the shop of a fresh run.
        public void Dispose()
        {
            NewRun(null);
            Shop.ServerUrl = s_serverUrl;
        }

        // A restart empties the process: the shop, the store facade and the settings start again,
        // the shop's server pointed at a folder of this machine.
        static string NewRun(string server = null)
        {
            foreach (Type type in new[] { typeof(Shop), typeof(PrivateShopInternalFacade), typeof(UserSettings) })
            {
                // Clearing each private static _instance makes the next access build a fresh
                // singleton from what is on disk, as a restart would; a type without that field
                // would make this line throw.
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // Without a folder, a new empty one is made, so no server catalogue is found; passing
            // the returned folder back keeps the files a test wrote there.
            server = server ?? Directory.CreateTempSubdirectory("valbezo-shop").FullName;
            // The folder becomes a file URI with a trailing slash, so file names can be appended
            // to it.
            Shop.ServerUrl = new Uri(server).AbsoluteUri + "/";
            return server;
        }

        [Fact]
        public void CatalogueAndMoneyAreKeptAndANewerServerCatalogueReplacesTheBundledOne()
        {
            EngineHost.Reset();
            string server = NewRun();
            // A fresh shop with an empty server folder already has the kCoins9750 entry worth 9750
            // and PurchasableAds not bought.
            Assert.Equal(9750, Shop.kCoins9750.GetAmount);
            Assert.Equal(ShopEntry.EnumShopEntryState.eNotPurchased, Shop.kPurchasableAds.State);
            int money = -1;
            Shop.Instance.moneyHasChangedEvent += newMoney => money = newMoney;
            // moneyHasChangedEvent passes the new total, not the change: 0 plus 700 gives 700.
            Shop.Instance.AddMoney(700);
            Assert.Equal(700, money);
            ValbezoGame.SaveGame();

            // Files read on the next run: a version file and a catalogue holding only Dollars and
            // Medal.
            File.WriteAllText(Path.Combine(server, "Shop.version"), "2");
            File.WriteAllText(Path.Combine(server, "Shop.xml"), "<shop><items><item name=\"Dollars\" money=\"true\"/><item name=\"Medal\" price=\"5\"/></items></shop>");
            int reinitialized = 0;
            Action onReinit = () => reinitialized++;
            Shop.shopHasBeenReinitialized += onReinit;
            // Restarting on the same folder keeps the saved 700, but Medal is still missing until
            // frames run.
            NewRun(server);
            Assert.Equal(700, Shop.Instance.Money);
            Assert.False(Shop.kShopData.ContainsKey("Medal"));
            Shop.kShopData["Dollars"].OwnedCountHasChanged += (item, count) => money = count;
            // Half a second of 0.1 s frames lets the server catalogue load; it replaces the old
            // one instead of merging with it (Medal appears, PurchasableAds is gone), raises
            // shopHasBeenReinitialized exactly once and keeps the 700.
            EngineHost.Run(0.5f, 0.1f);
            Shop.shopHasBeenReinitialized -= onReinit;
            Assert.Equal(1, reinitialized);
            Assert.True(Shop.kShopData.ContainsKey("Medal"));
            Assert.False(Shop.kShopData.ContainsKey("PurchasableAds"));
            Assert.Equal(700, Shop.Instance.Money);
            // Money is the owned count of the money item Dollars, so removing 200 raises its
            // OwnedCountHasChanged with 500.
            Shop.Instance.AddMoney(-200);
            Assert.Equal(500, money);
        }
    
        // A catalogue the player already has on disk (read before the bundled one).
        static void Catalogue(string xml)
        {
            // The given XML goes between the Dollars item and the closing tags. Callers close
            // </items> themselves and reopen <items> at the end, so their packs and promos sit
            // directly under <shop> and the trailing </items> closes an empty list.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Shop.xml"), "<shop><items><item name=\"Dollars\" money=\"true\" buyable=\"false\"/>" + xml + "</items></shop>");
            NewRun();
        }

        /// <summary>
        /// Throws for a name not in the catalogue and gives null for an entry that is not a
        /// ShopItem, such as a pack.
        /// </summary>
        static ShopItem Item(string name)
        {
            return Shop.kShopData[name] as ShopItem;
        }

        // The price widget as its prefab has it: the entry's name, the named children, the buy button's message.
        internal static GameObject PriceWidget<T>(string entryName, Transform parent) where T : SerializedPriceEntry
        {
            GameObject root = new GameObject("Price");
            // Inactive until every child exists, so the entry's start-up code finds the named
            // children and the entry name.
            root.SetActive(false);
            root.transform.parent = parent;
            EngineHost.SetField(root.AddComponent<T>(), "_shopEntryName", entryName);
            foreach (string name in new[] { "NormalPriceContainer", "PromotedPriceContainer", "PromotedBadge", "PartiallyOwnedBadge", "NormalPrice", "PromotedOldPrice", "PromotedNewPrice", "PromoLabel", "OwnedCount", "BuyButton", "DollarsSprite" })
            {
                GameObject child = new GameObject(name);
                child.transform.parent = root.transform;
                // Only NormalPrice, PromotedOldPrice, PromotedNewPrice, PromoLabel and OwnedCount
                // carry a label; the containers and badges are bare objects whose active state is
                // tested.
                if (name.EndsWith("Price") || name.EndsWith("Label") || name == "OwnedCount") child.AddComponent<UILabel>();
            }
            root.transform.Find("DollarsSprite").gameObject.AddComponent<UISprite>();
            root.transform.Find("BuyButton").gameObject.AddComponent<UIButton>();
            // A click on BuyButton sends OnBuyButtonClick to the root, where the price entry
            // component handles it.
            UIButtonMessage message = root.transform.Find("BuyButton").gameObject.AddComponent<UIButtonMessage>();
            message.target = root;
            message.functionName = "OnBuyButtonClick";
            root.SetActive(true);
            return root;
        }

        static string Text(GameObject root, string child)
        {
            // Looks only among direct children by name; throws if the child is missing or has no
            // UILabel.
            return root.transform.Find(child).GetComponent<UILabel>().text;
        }

        [Fact]
        public void DependenciesAndTodaysPromosDecideWhatCanBeBoughtAndForHowMuch()
        {
            EngineHost.Reset();
            // Rifle (100) and Scope (50) are not consumable, and Scope needs Rifle. Ammo (10)
            // needs kills >= 3, and Medkit costs 40. Kit charges 0.5 of Rifle plus Scope and drops
            // Rifle's share once it is owned. Active today are 25% off Medkit (today's date) and
            // twice the quantity of Ammo (today's weekday). Neither Rifle promo is active today:
            // one has a fixed range and the other falls on tomorrow's day of the month.
            Catalogue("<item name=\"Rifle\" price=\"100\" consumable=\"false\"/><item name=\"Scope\" price=\"50\" consumable=\"false\"><dependency item=\"Rifle\"/></item>"
                + "<item name=\"Ammo\" price=\"10\"><dependency gameplay=\"kills &gt;= 3\"/></item><item name=\"Medkit\" price=\"40\"/></items>"
                + "<packs><pack name=\"Kit\" ratio=\"0.5\"><item name=\"Rifle\" reducePriceIfAlreadyBought=\"true\"/><item name=\"Scope\"/></pack></packs>"
                + "<promos><promo type=\"percent 25\" date=\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\" items=\"Medkit\"/><promo type=\"times 2\" date=\"every " + DateTime.Now.DayOfWeek + "\" items=\"Ammo\"/>"
                + "<promo type=\"percent 50\" date=\"2001-01-01 to 2001-12-31\" items=\"Rifle\"/><promo type=\"percent 50\" date=\"every " + DateTime.Now.AddDays(1).Day + "\" items=\"Rifle\"/></promos><items>");
            ShopPack kit = Shop.kShopData["Kit"] as ShopPack;
            // A pack can be bought even when one of its items cannot: Kit costs (100 + 50) × 0.5 =
            // 75.
            Assert.False(Item("Scope").Buyable);
            Assert.True(kit.Buyable);
            Assert.Equal(75, kit.Price);
            Assert.False(Item("Ammo").Buyable);
            // The gameplay dependency is read from the stored settings when Buyable is asked,
            // without a restart.
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "kills", 3);
            Assert.True(Item("Ammo").Buyable);
            // Medkit's 40 less 25% is 30, while Rifle keeps its 100.
            Assert.Equal(30, Item("Medkit").Price);
            Assert.Equal(100, Item("Rifle").Price);

            // 110 pays for Rifle (100) and then Ammo (10), leaving 0; the times-2 promo makes the
            // single Ammo buy count as two.
            Shop.Instance.AddMoney(110);
            Assert.True(Item("Rifle").Buy());
            Assert.True(Item("Ammo").Buy());
            Assert.Equal(2, Item("Ammo").OwnedCount);
            // A second Rifle buy is refused.
            Assert.False(Item("Rifle").Buy());
            Assert.True(Item("Scope").Buyable);
            // With Rifle owned, Kit charges only for Scope: 50 × 0.5 = 25, which 0 money cannot
            // pay, so the buy fails and nothing is taken.
            Assert.Equal(25, kit.Price);
            Assert.False(kit.Buy());
            Assert.Equal(0, Shop.Instance.Money);
        }

        [Fact]
        public void ThePriceWidgetShowsThePromoAndBuysWithDollars()
        {
            EngineHost.Reset();
            // The promo runs every weekday with today's name, so it is active whenever the test
            // runs.
            Catalogue("<item name=\"Medkit\" price=\"40\"/></items><promos><promo type=\"percent 25\" date=\"every " + DateTime.Now.DayOfWeek + "\" items=\"Medkit\"/></promos><items>");
            Shop.Instance.AddMoney(100);
            // A null parent leaves the widget at the scene root.
            GameObject widget = PriceWidget<SerializedPriceEntry>("Medkit", null);
            EngineHost.Step(0.1f);
            // An active promo shows the promoted container with the old 40 and the new 30 and
            // hides the normal one.
            Assert.True(widget.transform.Find("PromotedPriceContainer").gameObject.activeSelf);
            Assert.False(widget.transform.Find("NormalPriceContainer").gameObject.activeSelf);
            Assert.Equal("40", Text(widget, "PromotedOldPrice"));
            Assert.Equal("30", Text(widget, "PromotedNewPrice"));
            Assert.Equal("0", Text(widget, "OwnedCount"));

            // Clicking BuyButton pays 30 of the 100 and updates the owned count at once; after a
            // restart the purchase and the remaining 70 are read back.
            EngineHost.Click(widget.transform.Find("BuyButton").gameObject);
            Assert.Equal(70, Shop.Instance.Money);
            Assert.Equal("1", Text(widget, "OwnedCount"));
            NewRun();
            Assert.Equal(1, Item("Medkit").OwnedCount);
            Assert.Equal(70, Shop.Instance.Money);
        }

        static PopupBuyingInApp BuyingPopup()
        {
            GameObject managerObject = new GameObject("CoinsPopupManager");
            // The manager stays inactive until its popup and loc keys are set; the popup's label
            // then shows these keys as they are, which is what the tests compare.
            managerObject.SetActive(false);
            CoinsPopupManager manager = managerObject.AddComponent<CoinsPopupManager>();
            PopupBuyingInApp popup = new GameObject("Buying").AddComponent<PopupBuyingInApp>();
            object[] fields = { "_buyingPopup", popup, "_shopBusyKeyLoc", "T_SHOP_BUSY", "_shopSuccessKeyLoc", "T_SHOP_SUCCESS", "_shopCancelKeyLoc", "T_SHOP_CANCEL", "_shopErrorKeyLoc", "T_SHOP_ERROR" };
            for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(manager, (string)fields[i], fields[i + 1]);
            EngineHost.SetField(popup, "_label", new GameObject("Label").AddComponent<UILabel>());
            EngineHost.SetField(popup, "_button", new GameObject("Button").AddComponent<UIButton>());
            EngineHost.SetField(popup, "_hideOnResult", new GameObject("Spinner"));
            managerObject.SetActive(true);
            return popup;
        }

        // The popup as the popup stack shows it once CoinsPopupManager pushed it.
        static string BuyInApp(PopupBuyingInApp popup, ShopInApp inApp)
        {
            // ShowPopup gets back the args that Init stored from the in-app entry; the popup is
            // made active before either call.
            popup.gameObject.SetActive(true);
            popup.Init(AbstractValbezoPopup.ECloseButtonFlags.NONE, inApp);
            popup.ShowPopup(popup.args);
            return EngineHostLabel(popup);
        }

        static string EngineHostLabel(PopupBuyingInApp popup)
        {
            // Finds the label by the object name "Label" anywhere in the scene, not through the
            // popup passed in, so it relies on that name being unique.
            return GameObject.Find("Label").GetComponent<UILabel>().text;
        }

        [Fact]
        public void AnInAppBoughtFromTheDollarPopupIsCancelledByTheStoreStandInUnlessATestPaysIt()
        {
            EngineHost.Reset();
            NewRun();
            PopupBuyingInApp buying = BuyingPopup();
            GameObject popupObject = new GameObject("PopupDollar");
            PopupDollar dollarPopup = popupObject.AddComponent<PopupDollar>();
            foreach (string name in new[] { "_inAppGameObject", "_noInAppGameObject", "_restoreGameObject" }) EngineHost.SetField(dollarPopup, name, new GameObject(name));
            GameObject itemObject = new GameObject("Huge");
            itemObject.transform.parent = popupObject.transform;
            DollarPurchaseItem item = itemObject.AddComponent<DollarPurchaseItem>();
            // The item is tied to a store product id; the popup fills its amount and real-money
            // price from that id.
            EngineHost.SetField(item, "inAppName", "com.evnoro.solviria.inapp.huge");
            foreach (string name in new[] { "_amountLabel", "_freeAmountLabel", "_freeLabel", "_realMoneyPrice" }) EngineHost.SetField(item, name, new GameObject(name).AddComponent<UILabel>());
            EngineHost.SetField(UnityEngine.Object.FindObjectOfType<CoinsPopupManager>(), "_coinsPopup", dollarPopup);
            // Opening the dollars popup shows its in-app part, and the item's labels get the 9750
            // amount and the price string reported for the product.
            CoinsPopupManager.DisplayCoinsPopup();
            Assert.True(GameObject.Find("_inAppGameObject").activeSelf);
            Assert.Equal("9750", GameObject.Find("_amountLabel").GetComponent<UILabel>().text);
            Assert.Equal("44.99 €", GameObject.Find("_realMoneyPrice").GetComponent<UILabel>().text);

            // The buy shows its popup at once over the dollars popup; closing it leaves the dollars popup.
            itemObject.SendMessage("ActionClick");
            // EditorTestShop answers CANCEL unless told otherwise, so the buying popup ends on
            // T_SHOP_CANCEL, adds no money and shows its button.
            Assert.Equal("T_SHOP_CANCEL", EngineHostLabel(buying));
            Assert.Equal(0, Shop.Instance.Money);
            Assert.True(GameObject.Find("Button").activeSelf);
            EngineHost.Click(buying.gameObject);
            Assert.False(buying.gameObject.activeSelf);
            Assert.True(popupObject.activeSelf);
            dollarPopup.OnBackActionCalled();

            // EditorTestShop's answer is a private static field, so it outlives the test; it is
            // set to SUCCESS only around this buy and put back to CANCEL in finally.
            FieldInfo storeAnswer = typeof(EditorTestShop).GetField("eResult", BindingFlags.NonPublic | BindingFlags.Static);
            storeAnswer.SetValue(null, PrivateShopInternalFacade.EPurchaseResult.SUCCESS);
            try
            {
                Assert.Equal("T_SHOP_SUCCESS", BuyInApp(buying, Shop.kCoins9750));
            }
            finally
            {
                storeAnswer.SetValue(null, PrivateShopInternalFacade.EPurchaseResult.CANCEL);
            }
            // The successful buy of the 9750 entry is persisted: after a restart the money is
            // 9750.
            NewRun();
            Assert.Equal(9750, Shop.Instance.Money);
        }

        [Fact]
        public void TheStoreRestoresNonConsumablesOnlyAndReportsPricesLate()
        {
            EngineHost.Reset();
            NewRun();
            GameObject shopManager = new GameObject("ShopManager");
            shopManager.AddComponent<ShopManager>();
            // Store callbacks arrive as "product|number" messages on ShopManager, as a completed
            // or restored purchase would.
            shopManager.SendMessage("OnPurchaseCompleted", "com.evnoro.solviria.inapp.joker|0");
            shopManager.SendMessage("OnPurchaseCompleted", "com.evnoro.solviria.inapp.huge|0");
            // Only the non-consumable takes effect: PurchasableAds becomes purchased and applied,
            // while the coin product adds no money.
            Assert.Equal(ShopEntry.EnumShopEntryState.ePurchasedAndApplied, Shop.kPurchasableAds.State);
            Assert.Equal(0, Shop.Instance.Money);

            string price = null;
            // The price is not known when it is asked for: the callback runs only when a
            // setPriceStringForProduct message names the product, here passing "0,99 €" from after
            // the separator.
            new ShopiOS().GetLocalizedPrice("pack.ios", received => price = received);
            Assert.Null(price);
            shopManager.SendMessage("setPriceStringForProduct", "pack.ios|0,99 €");
            Assert.Equal("0,99 €", price);
        }

        [Fact]
        public void ThePromoMenuShowsAPagePerPromotedEntryAndRecordsABuyMadeThere()
        {
            EngineHost.Reset();
            // Medkit has icon and title tags but no subtitle, and both entries are 25% off today,
            // so the menu should build two pages.
            Catalogue("<item name=\"Medkit\" price=\"40\"><tag name=\"icon\" value=\"icon_medkit\"/><tag name=\"title\" value=\"T_MEDKIT\"/></item><item name=\"Ammo\" price=\"10\"/></items>"
                + "<promos><promo type=\"percent 25\" date=\"every " + DateTime.Now.DayOfWeek + "\" items=\"Medkit,Ammo\"/></promos><items>");
            Shop.Instance.AddMoney(50);
            // The page prefab holds the labels the menu fills and a price widget with no entry
            // name, which the menu sets per page; the first page then shows Medkit's 30.
            GameObject prefab = EngineHost.Prefab("PromoItem");
            PromoItem promoItem = prefab.AddComponent<PromoItem>();
            foreach (string name in new[] { "Icon", "Title", "Subtitle", "Description", "Page" })
            {
                GameObject child = new GameObject(name);
                child.transform.parent = prefab.transform;
                if (name == "Icon") child.AddComponent<UISprite>(); else child.AddComponent<UILabel>();
            }
            PriceWidget<PromoMenuSerializedPriceEntry>("", prefab.transform);
            GameObject screen = new GameObject("PromoMenu");
            PromoMenuScreen menu = screen.AddComponent<PromoMenuScreen>();
            GameObject grid = new GameObject("Grid");
            grid.transform.parent = screen.transform;
            object[] fields = { "_gridPannel", grid.AddComponent<UIGrid>(), "_promoItemPrefab", promoItem, "_promoItemLength", 300f };
            for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(menu, (string)fields[i], fields[i + 1]);

            // onSwitchMiddle is the message for showing the screen; a frame later the grid holds
            // one page per promoted entry, and the first is numbered "1/2".
            screen.SendMessage("onSwitchMiddle");
            EngineHost.Step(0.1f);
            Assert.Equal(2, grid.transform.childCount);
            Transform page = grid.transform.GetChild(0);
            Assert.Equal("1/2", page.Find("Page").GetComponent<UILabel>().text);
            Assert.Equal("icon_medkit", page.Find("Icon").GetComponent<UISprite>().spriteName);
            Assert.Equal("T_MEDKIT", page.Find("Title").GetComponent<UILabel>().text);
            Assert.False(page.Find("Subtitle").gameObject.activeSelf);
            Assert.Equal("30", Text(page.Find("Price").gameObject, "PromotedNewPrice"));
            // A buy made on a page takes 30 of the 50 and sets the screen's private _purchasedMade
            // flag.
            EngineHost.Click(page.Find("Price").Find("BuyButton").gameObject);
            Assert.Equal(20, Shop.Instance.Money);
            Assert.True((bool)typeof(PromoMenuScreen).GetField("_purchasedMade", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu));

            // Leaving the screen removes every page from the grid by the next frame.
            screen.SendMessage("onSwitchStartExit");
            EngineHost.Step(0.1f);
            Assert.Equal(0, grid.transform.childCount);
        }

        [Fact]
        public void ShopResultsShowAsQueuedFloatingTextsOfTwoSecondsAtMost()
        {
            EngineHost.Reset();
            NewRun();
            BuyingPopup();
            // The text would wait 10 s before fading, so the 3.2 s runs below pass only if a shop
            // result is shown for less than that.
            SkippableFloatingText text = EngineHost.Prefab("FloatingText").AddComponent<SkippableFloatingText>();
            UILabel label = new GameObject("Label").AddComponent<UILabel>();
            label.transform.parent = text.transform;
            object[] fields = { "_text", label, "_moveInDuration", 0.5f, "_durationBeforeFade", 10f, "_fadeDuration", 0.5f, "_moveOutDuration", 0.5f };
            for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(text, (string)fields[i], fields[i + 1]);
            EngineHost.SetField(UnityEngine.Object.FindObjectOfType<CoinsPopupManager>(), "_floatingTextPrefab", text);
            ShopManager store = new GameObject("ShopManager").AddComponent<ShopManager>();
            // The restore results "1" and "0" are queued: one floating text shows at a time,
            // T_SHOP_SUCCESS first, then T_SHOP_ERROR once it is gone, then none.
            store.SendMessage("OnRestoreFinished", "1");
            store.SendMessage("OnRestoreFinished", "0");
            Func<string[]> shown = () => Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<SkippableFloatingText>(), t => t.GetComponentInChildren<UILabel>().text);
            Assert.Equal(new[] { "T_SHOP_SUCCESS" }, shown());
            EngineHost.Run(3.2f, 0.1f);
            Assert.Equal(new[] { "T_SHOP_ERROR" }, shown());
            EngineHost.Run(3.2f, 0.1f);
            Assert.Empty(shown());
        }

        [Fact]
        public void BackFromAMissionTheArmoryShowsTheGiftItemOnceTheTutorialIsOver()
        {
            // back from a mission; from the start; tutorial still to play
            for (int i = 0; i < 3; i++)
            {
                EngineHost.Reset();
                // fromMissions is needed only while GiftItemManager is added, so it is cleared
                // right after. Pass 0 comes back from a mission with the tutorial done, pass 1
                // does not come back from a mission, and pass 2 still has the second training
                // mission to play. Only pass 0 shows the brand boost.
                MainMenuScreenBFF.fromMissions = i != 1;
                GameData.GetInstance().launchTutoMission2 = i == 2;
                new GameObject("GiftItemManager").AddComponent<GiftItemManager>();
                MainMenuScreenBFF.fromMissions = false;
                GameObject armory = new GameObject("Armory");
                armory.SetActive(false);
                UISprite boost = new GameObject("BrandBoost").AddComponent<UISprite>();
                boost.gameObject.SetActive(false);
                EngineHost.SetField(armory.AddComponent<WeaponPanelBFF>(), "_brandBoostSprite", boost);
                armory.SetActive(true);
                EngineHost.Step(0.1f);
                Assert.Equal(i == 0, boost.gameObject.activeSelf);
            }
            // GameData's instance keeps the flag, so it is cleared for the tests that follow.
            GameData.GetInstance().launchTutoMission2 = false;
        }
    }
}
