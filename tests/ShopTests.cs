/*
 * Opens the shop from the main menu with a chosen saved coin balance. The tests check the tabs,
 * buying and attaching guns, and buying items and the heat sink, reading results from button
 * states and saved progress. OpenShop writes the coins and restarts before reaching the menu, so
 * the boot reads the balance.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : Play
    {
        const string Guns = "Menu/Shop/Panel/guns/List/";
        const string Items = "Menu/Shop/Panel/items/List/";

        void OpenShop(int coins)
        {
            Prefs.coinsCount = coins;
            Restart();
            ToMenu();
            Do("tap Menu/Menu_Start/B_Shop");
        }

        [Fact]
        public void OpensFromTheMenuAndItsTabsSwitch()
        {
            // The open tab's own button is disabled, so only the other tab can be tapped.
            OpenShop(0);
            Assert.True(Get<Animator>("Menu/Shop").GetBool("show"));
            Assert.True(Active("Menu/Shop/Panel/guns"));
            Assert.False(Enabled("Menu/Shop/b_guns"));
            Do("tap Menu/Shop/b_items");
            Assert.False(Active("Menu/Shop/Panel/guns"));
            Assert.True(Active("Menu/Shop/Panel/items"));
            Assert.False(Enabled("Menu/Shop/b_items"));
            Assert.True(Enabled("Menu/Shop/b_guns"));
        }

        [Fact]
        public void BuyingAGunPaysMarksItOwnedAndRefreshesEveryBuyButton()
        {
            // Gun 1 costs 50, taking 160 to 110. Buying it also hides gun 2's buy button, so each
            // purchase refreshes every row against the new balance.
            OpenShop(160);
            Assert.True(Active(Guns + "2/b_buy"));
            Do("tap " + Guns + "1/b_buy");
            Assert.Equal(110, Prefs.coinsCount);
            Assert.True(Active(Guns + "1/got_it"));
            Assert.False(Active(Guns + "1/b_buy"));
            Assert.True(Active(Guns + "1/b_attach"));
            Assert.False(Active(Guns + "2/b_buy"));
        }

        [Fact]
        public void AttachAndDetachKeepOneGunAttached()
        {
            // Attaching a gun detaches the other one. Tapping the attached gun's button again
            // detaches it, leaving 0.
            OpenShop(200);
            Do("tap " + Guns + "1/b_buy", "tap " + Guns + "2/b_buy", "tap " + Guns + "1/b_attach");
            Assert.Equal(1, Prefs.gAttach);
            Assert.True(Active(Guns + "1/t_mounted"));
            Do("tap " + Guns + "2/b_attach");
            Assert.Equal(2, Prefs.gAttach);
            Assert.False(Active(Guns + "1/t_mounted"));
            Assert.True(Active(Guns + "2/b_attach/off"));
            Do("tap " + Guns + "2/b_attach");
            Assert.Equal(0, Prefs.gAttach);
            Assert.False(Active(Guns + "2/t_mounted"));
        }

        [Fact]
        public void BuyingAnItemPaysAndSavesItsCapacity()
        {
            // Item 2 costs 80 and saves 0.5 as the extra ammo fraction.
            OpenShop(100);
            Do("tap Menu/Shop/b_items", "wait 0.1", "tap " + Items + "2/b_buy");
            Assert.Equal(20, Prefs.coinsCount);
            Assert.Equal(0.5f, Prefs.iIncluded);
            Assert.True(Active(Items + "2/got_it"));
            Assert.False(Active(Items + "1/b_buy"));
        }

        [Fact]
        public void BuyingTheHeatSinkPaysItsPrice()
        {
            // The heat sink costs 60 of the 100 coins and is saved as unlocked.
            OpenShop(100);
            Do("tap Menu/Shop/b_items", "wait 0.1", "tap " + Items + "heatsink/b_buy");
            Assert.Equal(40, Prefs.coinsCount);
            Assert.True(Prefs.isUnlockHeatsink);
            Assert.True(Active(Items + "heatsink/got_it"));
            Assert.False(Active(Items + "heatsink/b_buy"));
        }
    }
}
