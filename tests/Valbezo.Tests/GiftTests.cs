/*
 * Exercises war-goody draws, the daily gift popup with its small and big lotteries, and the
 * level-up promo, on a loaded game with its settings store and shop. Widget builds inactive popups
 * whose public widget fields each get a fresh widget. Caller records callbacks that arrive by
 * method name, and Reduced checks shop prices. xUnit calls Dispose after each test, which leaves
 * the mission through ScoreTests.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Valbezo.Game;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

namespace Valbezo.Tests
{
    public class GiftTests : System.IDisposable
    {
        public void Dispose()
        {
            ScoreTests.LeaveMission();
        }

        [Fact]
        public void WarGoodiesAreDrawnByWeightAndCountedPerCollectionUpToTheMaximum()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            WarGoodiesManager goodies = new GameObject("Goodies").AddComponent<WarGoodiesManager>();
            // One step lets the new manager initialise before goodies are given.
            EngineHost.Step(0.1f);
            int[] earned = new int[3];
            Action<int, int> listener = (collection, goody) => earned[collection]++;
            WarGoodiesManager.WarGoodyHasBeenEarned += listener;
            // A fixed seed makes the 90 draws repeatable.
            Random.seed = 7;
            for (int i = 0; i < 90; i++)
            {
                goodies.GiveAWarGoody();
            }
            // The event is static and would outlive the test, so the listener is removed.
            WarGoodiesManager.WarGoodyHasBeenEarned -= listener;

            // The three collections weigh the same; none holds more than 24 goodies.
            for (int collection = 0; collection < 3; collection++)
            {
                Assert.InRange(earned[collection], 15, 45);
                Assert.Equal(Math.Min(earned[collection], 24), goodies.GetWarGoodyCollectionNumber(collection));
            }
            // A single nonzero weight decides the index: weights (1,0,0) give 0 and (0,0,5) give
            // 2.
            Assert.Equal(0, WarGoodiesManager.RandomIndex(1f, 0f, 0f));
            Assert.Equal(2, WarGoodiesManager.RandomIndex(0f, 0f, 5f));
        }

        // Every widget field of a popup or gift slot gets its own widget; the popup starts inactive.
        static T Widget<T>(string name) where T : MonoBehaviour
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T widget = go.AddComponent<T>();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (typeof(UIWidget).IsAssignableFrom(field.FieldType))
                {
                    // Each widget gets its own GameObject named after the field and a component of
                    // the field's exact type.
                    field.SetValue(widget, new GameObject(field.Name).AddComponent(field.FieldType));
                }
            }
            return widget;
        }

        [Fact]
        public void TheDailyGiftGoesOnTheStreakAndItsLotteryAndABoughtOneGiveTheirPrize()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            // The stored date is yesterday and the stored day is 1, the zero-based second day, so
            // the streak continues on index 2.
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "DailyGiftDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "DailyGiftDay", 1);
            new GameObject("Goodies").AddComponent<WarGoodiesManager>();
            DailyGiftBFF popup = Widget<DailyGiftBFF>("DailyGift");
            popup.popupLottery = Widget<PopupLotteryBFF>("Lottery");
            // A war-goody weight of 1 and nothing else makes the small lottery always give a war
            // goody.
            popup.popupLottery.smallLotteryProbability = new LotteryProbablity { wargoodie = 1 };
            // Each collection's board holds its goodies, each with a lock sprite and a "new" label.
            WarGoodyCollectionPopupBFF[] boards = Array.ConvertAll(new[] { "Board0", "Board1", "Board2" }, Widget<WarGoodyCollectionPopupBFF>);
            // The goodies are added as B, A, C, out of name order; the checks below find A
            // unlocked and new.
            foreach (string item in new[] { "B", "A", "C" })
            {
                GameObject goody = new GameObject(item, typeof(WarGoodyMenuItemBFF));
                goody.transform.parent = boards[0].transform;
                new GameObject("Lock", typeof(UISprite)).transform.parent = goody.transform;
                new GameObject("New", typeof(UILabel)).transform.parent = goody.transform;
            }
            EngineHost.SetField(popup.popupLottery, "_warGoodiesPopup", boards);
            DailyGiftItemBFF[] days = new DailyGiftItemBFF[5];
            for (int i = 0; i < 5; i++)
            {
                days[i] = Widget<DailyGiftItemBFF>("Day" + i);
                days[i].dailyGiftPercentage = new DailyGiftProbability { smallLottery = 1 };
                days[i].airSupportPercentage = new AirSupportDailyGiftProbablity();
                // The popup's day1 to day5 fields are public and are set by name.
                typeof(DailyGiftBFF).GetField("day" + (i + 1)).SetValue(popup, days[i]);
            }
            EngineHost.Step(0.1f);

            // Yesterday was the second day: today is the third.
            NotificationsManager.AddPopup(popup, null, null);
            Assert.True(days[1].checkSprite.enabled);
            Assert.False(days[2].checkSprite.enabled);
            Assert.True(days[2].smallLotterySprite.enabled);
            Assert.False(days[3].smallLotterySprite.enabled);
            popup.OnBackActionCalled();
            Assert.False(popup.gameObject.activeSelf);
            // Closing the popup stores 2 as the day reached.
            Assert.Equal(2, ValbezoGame._Settings.GetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "DailyGiftDay", 0));

            // The small lottery shows closed, opens on the first click and its war goody (the first of collection 0) shows
            // the collection's board over it: goody A unlocked and new. Its OK closes it, and the lottery's next tap closes the lottery.
            Assert.True(popup.popupLottery.smallLottery.enabled && popup.popupLottery.gameObject.activeSelf);
            BoxCollider lotteryTap = popup.popupLottery.gameObject.AddComponent<BoxCollider>();
            // The seed fixes which goody the lottery draws.
            Random.seed = 5;
            popup.popupLottery.OnBackActionCalled();
            Assert.True(popup.popupLottery.warGoodie.enabled);
            Assert.Single(Array.FindAll(boards, board => board.gameObject.activeSelf));
            // The lottery's tap collider stays disabled while a board is over it and comes back
            // after the board's OK.
            Assert.False(lotteryTap.enabled);
            Func<string, bool[]> shown = part => Array.ConvertAll(new[] { "A", "B", "C" }, item => boards[0].transform.Find(item + "/" + part).gameObject.activeSelf);
            Assert.Equal(new[] { false, true, true }, shown("Lock"));
            Assert.Equal(new[] { true, false, false }, shown("New"));
            // OnClickOk is private, so it is invoked by reflection.
            typeof(WarGoodyCollectionPopupBFF).GetMethod("OnClickOk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(boards[0], null);
            Assert.False(boards[0].gameObject.activeSelf);
            Assert.True(lotteryTap.enabled && popup.popupLottery.gameObject.activeSelf);
            popup.popupLottery.OnBackActionCalled();
            Assert.False(popup.popupLottery.gameObject.activeSelf);

            // The results panel's board calls its target back when it closes.
            Caller results = new GameObject("Results").AddComponent<Caller>();
            // The arguments name a target object and the method "Ok"; closing the board calls it
            // on the Caller.
            NotificationsManager.AddPopup(boards[0], null, new object[] { 0, 0, results.gameObject, "Ok" });
            boards[0].OnBackActionCalled();
            Assert.Equal(new[] { "Ok" }, results.calls);

            // A big lottery bought for 1000 $ gives one more air support of the kind it draws.
            ScoreTests.FreshShop();
            Shop.Instance.AddMoney(1000);
            ShopItem supplies = (ShopItem)Shop.kShopData[StaticGameData.airSupportSupplies];
            popup.popupLottery.bigLotteryProbability = new LotteryProbablity { supplies = 1 };
            GameObject bigLottery = ShopTests.PriceWidget<BigLotteryPriceItemBFF>(StaticGameData.bigLottery, null);
            EngineHost.SetField(bigLottery.GetComponent<BigLotteryPriceItemBFF>(), "popupLottery", popup.popupLottery);
            EngineHost.Step(0.1f);
            EngineHost.Click(bigLottery.transform.Find("BuyButton").gameObject);
            Assert.True(popup.popupLottery.bigLottery.enabled);
            popup.popupLottery.OnBackActionCalled();
            Assert.Equal(0, Shop.Instance.Money);
            Assert.Equal(1, supplies.OwnedCount);
            Assert.True(popup.popupLottery.airSupportSuppliesSprite.enabled);
            popup.popupLottery.OnBackActionCalled();

            // After a missed day the streak starts over.
            ValbezoGame._Settings.SetStoredValue(EEnvDict.E_ENV_DICT_GAMEPLAY, "DailyGiftDate", DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd"));
            popup.ShowPopup(null);
            Assert.False(days[1].checkSprite.enabled);
            Assert.True(days[0].smallLotterySprite.enabled);
        }

        /// <summary>
        /// Finished and Ok are private and reached only by name, as the popups call them.
        /// </summary>
        class Caller : MonoBehaviour
        {
            public List<string> calls = new List<string>();
            void Finished() { calls.Add("Finished"); }
            void Ok() { calls.Add("Ok"); }
        }

        // The entries sold at 20 % off.
        static int Reduced()
        {
            // A discounted entry must cost exactly 80 % of its base price; 500 becomes 400.
            int reduced = 0;
            foreach (ShopEntry entry in Shop.kShopData.Values)
            {
                IShopEntryBuyableWithVirtualMoney buyable = entry as IShopEntryBuyableWithVirtualMoney;
                if (buyable != null && buyable.Price != buyable.BasePrice)
                {
                    Assert.Equal(buyable.BasePrice * 80 / 100, buyable.Price);
                    reduced++;
                }
            }
            return reduced;
        }

        [Fact]
        public void TheLevelUpPopupOffersOneEntryAtAPromoPriceUntilItCloses()
        {
            EngineHost.Reset();
            ValbezoGame.LoadGame();
            ScoreTests.FreshShop();
            // Promos are cleared first, so Reduced counts only the popup's own offer.
            foreach (ShopEntry entry in Shop.kShopData.Values)
            {
                if (entry is IShopEntryBuyableWithVirtualMoney)
                {
                    ((IShopEntryBuyableWithVirtualMoney)entry).Promo = null;
                }
            }
            PopupLevelUpPromo popup = Widget<PopupLevelUpPromo>("LevelUp");
            GameObject promo = new GameObject("Promo");
            foreach (string name in new[] { "Icon", "Title", "Subtitle", "Description", "Page" })
            {
                GameObject child = new GameObject(name);
                child.transform.parent = promo.transform;
                if (name == "Icon") child.AddComponent<UISprite>(); else child.AddComponent<UILabel>();
            }
            GameObject price = ShopTests.PriceWidget<SerializedPriceEntry>("", promo.transform);
            EngineHost.SetField(popup, "_promoItem", promo.AddComponent<PromoItem>());
            Caller caller = new GameObject("ResultPanel").AddComponent<Caller>();

            // Shown with true, the popup discounts one entry and shows its promoted price; closing
            // takes the discount away. Shown with false, no entry is discounted. Across both
            // showings the caller receives Finished, then Ok.
            popup.ShowPopup(new object[] { caller.gameObject, "Finished", "Ok", true });
            Assert.Equal(1, Reduced());
            Assert.True(price.transform.Find("PromotedPriceContainer").gameObject.activeSelf);
            popup.OnBackActionCalled();
            Assert.Equal(0, Reduced());

            popup.ShowPopup(new object[] { caller.gameObject, "Finished", "Ok", false });
            popup.SendMessage("OnClickOk");
            Assert.Equal(0, Reduced());
            Assert.Equal(new[] { "Finished", "Ok" }, caller.calls);
        }
    }
}
