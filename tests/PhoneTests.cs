/*
 * Exercises purchases, exchange codes, sharing and restored purchases through the Android phone
 * stub. A "billing" line reports each order and whether it completed. An order fails unless
 * `Android.Phone.payNextOrder` was called first, and the order numbers follow the product: rmb6 is
 * order1, rmb10 order2, rmb20 order3, open-all order7 and lives order8.
 */
using System;
using UnityEngine;
using Xunit;

public class PhoneTests
{
    /// <summary>
    /// Finds the payments component on the main camera, so that tests can send it phone callbacks
    /// directly by message name.
    /// </summary>
    static InAppPayments payments() { return GameObject.Find("Main Camera").GetComponent<InAppPayments>(); }

    [Fact]
    public void TheShopOrdersAndAnUnpaidOrderAwardsNothing()
    {
        Game.mainMenu();
        Game.run("press Buttons/shop");
        string shop = Game.screen();
        Assert.Contains("button Textures/shop_rmb0.1", shop);
        Assert.Contains("button Textures/shop_rmb28.0", shop);
        Assert.Contains("billing order3: STATE_COMPLETE_FAIL", Game.run("press Textures/shop_rmb20.0", "wait 1"));
        Assert.Equal(0, Game.coins());
        Assert.False(InAppPayments.PayResultSuccess);
        Game.run("press Buttons/back");
        Assert.False(InAppPayments.is_enabled);
        // Setting this flag and requesting the third coin pack is expected to turn payments back
        // on within a second.
        InAppPayments.RMB20FirstPushing = true;
        InAppPayments.requestPurchase(InAppPayments.buy_coins_3);
        Game.run("wait 1");
        Assert.True(InAppPayments.is_enabled);
    }

    [Fact]
    public void APaidOrderAwardsItsProductAndShowsThanks()
    {
        Game.mainMenu();
        Android.Phone.payNextOrder();
        Assert.Contains("billing order1: STATE_COMPLETE_OK", Game.run("press Buttons/shop", "press Textures/shop_rmb6.0", "wait 1"));
        Assert.Equal(10000, Game.coins());
        Assert.Contains("label Thank you!", Game.screen());
        // Cancelling the thanks dialog clears the success flag, so the next, unpaid order leaves
        // the coins at 10000.
        Game.run("press Buttons/cancle");
        Assert.False(InAppPayments.PayResultSuccess);
        Assert.Contains("billing order2: STATE_COMPLETE_FAIL", Game.run("press Textures/shop_rmb10.0", "wait 1"));
        Assert.Equal(10000, Game.coins());
        Game.eraOne();
        Android.Phone.payNextOrder();
        // A paid open-all order from a locked level stores every one of era 0's 24 levels as 1.
        Game.run(Game.levelButton(5), "press Buttons/play", "wait 1");
        for (int n = 1; n <= 24; n++) Assert.Equal(1, PlayerPrefs.GetInt("LevelComplete_0_" + n));
    }

    [Fact]
    public void LivesAreBoughtFromTheMenuAndTheLevel()
    {
        Game.eraOne();
        Android.Phone.payNextOrder();
        Assert.Contains("billing order8: STATE_COMPLETE_OK", Game.run("press Buttons/buytrain", "wait 1"));
        // Buying lives sets the count to 30 and also stores it.
        Assert.Equal(30, MainMenu.intents_left);
        Assert.Equal(30, PlayerPrefs.GetInt("intents_left"));
        Game.level(0, 13, "intents_left", 0, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        Android.Phone.payNextOrder();
        Game.run("press Buttons/buytrain", "wait 1", "press Buttons/cancle", "press Buttons/play_entergame");
        // Buying from inside a level with no lives left, then entering, is expected to leave 20.
        Assert.Equal(20, MainMenu.intents_left);
        Assert.Contains("label Tap to start!", Game.screen());
    }

    [Fact]
    public void AnExchangeCodeAddsCoinsAndLivesAndABadOneIsRefused()
    {
        Game.mainMenu();
        Assert.Contains("dialog exchange code", Game.run("press Buttons/conversion"));
        // A valid code is expected to add 5000 coins and 15 lives, with a success toast.
        Assert.Contains("toast 兑换成功", Game.run("type TRAIN2026", "wait 1"));
        Assert.Equal(5000, Game.coins());
        Assert.Equal(15, MainMenu.intents_left);
        Game.run("press Buttons/conversion");
        Assert.Contains("toast 兑换失败，无效的兑换码", Game.run("type NOPE", "wait 1"));
        Assert.Equal(5000, Game.coins());
        // A rejected code leaves the coins unchanged, and its result code is kept as "-3".
        Assert.Equal("-3", AndroidManager.GetInstance().ExchangeCodeResult);
    }

    [Fact]
    public void ShareGoesToThePhone()
    {
        Game.mainMenu();
        Assert.Contains("share", Game.run("press Buttons/wxshare"));
    }

    [Fact]
    public void ARestoredProductListIsAwardedAgain()
    {
        Game.mainMenu();
        // The restore callback takes a JSON array of product ids. coins_1 and coins_8 give the
        // same 10000 coins and 30 lives as the paid rmb6 and lives orders.
        payments().SendMessage("purchaseRestoreCallback", "[\"coins_1\",\"coins_8\"]");
        Assert.Equal(10000, Game.coins());
        Assert.Equal(30, MainMenu.intents_left);
    }
}
