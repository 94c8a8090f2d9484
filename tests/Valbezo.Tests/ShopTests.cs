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
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            server = server ?? Directory.CreateTempSubdirectory("valbezo-shop").FullName;
            Shop.ServerUrl = new Uri(server).AbsoluteUri + "/";
            return server;
        }

        [Fact]
        public void CatalogueAndMoneyAreKeptAndANewerServerCatalogueReplacesTheBundledOne()
        {
            EngineHost.Reset();
            string server = NewRun();
            Assert.Equal(9750, Shop.kCoins9750.GetAmount);
            Assert.Equal(ShopEntry.EnumShopEntryState.eNotPurchased, Shop.kPurchasableAds.State);
            int money = -1;
            Shop.Instance.moneyHasChangedEvent += newMoney => money = newMoney;
            Shop.Instance.AddMoney(700);
            Assert.Equal(700, money);
            ValbezoGame.SaveGame();

            File.WriteAllText(Path.Combine(server, "Shop.version"), "2");
            File.WriteAllText(Path.Combine(server, "Shop.xml"), "<shop><items><item name=\"Dollars\" money=\"true\"/><item name=\"Medal\" price=\"5\"/></items></shop>");
            int reinitialized = 0;
            Action onReinit = () => reinitialized++;
            Shop.shopHasBeenReinitialized += onReinit;
            NewRun(server);
            Assert.Equal(700, Shop.Instance.Money);
            Assert.False(Shop.kShopData.ContainsKey("Medal"));
            EngineHost.Run(0.5f, 0.1f);
            Shop.shopHasBeenReinitialized -= onReinit;
            Assert.Equal(1, reinitialized);
            Assert.True(Shop.kShopData.ContainsKey("Medal"));
            Assert.False(Shop.kShopData.ContainsKey("PurchasableAds"));
            Assert.Equal(700, Shop.Instance.Money);
        }
    }
}
