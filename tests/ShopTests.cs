/*
 * Checks spending and buying dia against a local GameServer whose starting balance some tests set.
 * A 100-dia item is bought with exactly 100, and a short balance leads through the lack-dia popup
 * to the dia shop. Store purchases fail when unpaid, and a paid one keeps its receipt in
 * PlayerPrefs until a retried request is credited. The tests also check the price rule of DiaModel
 * and the clock, extra and maximum rules of StaminaModel under simulated time.
 */
using System;
using Xunit;

public class ShopTests
{
    [Fact]
    public void AShopItemIsBoughtWithDiaAndTooLittleDiaOffersTheDiaShop()
    {
        GameServer server = Game.StartServer();
        server.startDia = 100;
        Game game = new Game();
        game.Start();
        Assert.Contains("DiaNumber/TextValue \"100\"", game.Open("Layout_Shop"));
        // The confirm popup previews the balance after paying: 100 - 100 = 0.
        Assert.Contains("Popup_ConfirmBuyRecoveryActionMaxUp(Clone)/after \"0\"", game.Run("tap MaxUpAction/daia100Button", "wait 1", "screen"));
        game.Run("tap BuyButton");
        // The wait ends when the shop shows 0 dia, which marks the purchase as done.
        string bought = game.Until("DiaNumber/TextValue \"0\"");
        Assert.Contains("MaxUpAction/before \"60\"", bought);
        Assert.Equal(1L, game.Call("SaveData", "GetBuyRecoveryActionMaxUpCount"));

        // With 0 dia left the next item can't be paid, so the lack-dia popup offers the dia shop.
        Assert.Contains("Popup_LackDia(Clone)/BuyDaiaButton", game.Run("tap RecoveryAction/daia100Button", "wait 1", "screen"));
        Assert.Contains("Layout_DiaShop(Clone)", game.Run("tap BuyDaiaButton", "wait 3", "screen"));
        server.Stop();
    }

    [Fact]
    public void AnUnpaidPurchaseFailsAndAPaidOneKeepsItsReceiptUntilTheServerCreditsIt()
    {
        GameServer server = Game.StartServer();
        Game game = new Game();
        game.Start();
        game.Open("Layout_DiaShop");
        string unpaid = game.Run("tap DaiaDataParant/0/button") + game.Until("OnPurchaseFailed") + game.Run("wait 1", "screen");
        // Only the dump after the last screen command is checked, because the connecting popup may
        // show while the purchase is out.
        Assert.DoesNotContain("Popup_Connecting(Clone)", unpaid.Substring(unpaid.LastIndexOf("> screen")));
        Assert.Equal(0L, game.Get("DiaAPI", "diaCount"));

        // The answer to payAndroid is lost: the receipt stays saved until the retry is credited.
        game.Call("API", "ChangeErrorStatus");
        game.Call("API", "ChangeErrorStatus");
        // ApproveNextPurchase lets the next store purchase succeed, so item 1 is paid while its
        // server answer is lost.
        game.Type("UnityEngine.Purchasing.UnityPurchasing").GetMethod("ApproveNextPurchase").Invoke(null, null);
        game.Run("tap DaiaDataParant/1/button");
        game.Until("Popup_ServerError(Clone)");
        // The saved payload names the dia1100 product until the server credits it.
        Assert.Contains("dia1100", (string)game.Call("UnityEngine.PlayerPrefs", "GetString", "payload", ""));
        game.Call("API", "ChangeErrorStatus");
        game.Run("wait 0.5", "tap Button_Retry");
        Assert.Contains("DaiaNumber/TextValue \"1100\"", game.Until("mode[reloadUserData]") + game.Run("wait 0.5", "screen"));
        // Once the retry is credited, the payload list is an empty JSON array.
        Assert.Equal("[]", game.Call("UnityEngine.PlayerPrefs", "GetString", "payload", ""));
        server.Stop();
    }

    [Fact]
    public void DiaBuysAtItsPriceAndStaminaRefillsByTheClockUpToItsMaximum()
    {
        GameServer server = Game.StartServer();
        server.startDia = 100;
        Game game = new Game();
        game.Start();
        // IsEnableBuy compares a price with the 100 held: 100 passes and 101 fails.
        Assert.True((bool)game.Call("DiaModel", "IsEnableBuy", 100));
        Assert.False((bool)game.Call("DiaModel", "IsEnableBuy", 101));

        Assert.Equal(50L, game.Call("StaminaModel", "GetCurrentStamina"));
        game.Call("StaminaModel", "UseStamina", 8, (Action)(() => { }));
        Assert.Equal(42L, game.Call("StaminaModel", "GetCurrentStamina"));
        // Sixty-one seconds refill 42 to 44. The next 240 would pass 50, but the value stops at
        // the maximum of 50.
        game.Run("wait 61");
        Assert.Equal(44L, game.Call("StaminaModel", "GetCurrentStamina"));
        game.Run("wait 240");
        Assert.Equal(50L, game.Call("StaminaModel", "GetCurrentStamina"));
        game.Call("SaveData", "SetExtraStaminaNumber", 3);
        // Fifty held plus 3 extra, less 8, leaves 45.
        game.Call("StaminaModel", "UseStamina", 8, (Action)(() => { }));
        Assert.Equal(45L, game.Call("StaminaModel", "GetCurrentStamina"));
        // A refill keeps what is held (45 + 3 extra) on top of a full maximum.
        game.Call("SaveData", "SetExtraStaminaNumber", 3);
        // 45 + 3 + 50 gives 98.
        game.Call("StaminaModel", "SetMaxStamina");
        Assert.Equal(98L, game.Call("StaminaModel", "GetCurrentStamina"));

        game.Call("UserData", "SetLong", "BuyRecoveryActionMaxUpCount", 5L);
        // Five max-up purchases still allow another, and six do not. The maximum is then 110,
        // which is 50 plus 10 per purchase, matching the 60 shown after one.
        Assert.True((bool)game.Call("StaminaModel", "IsStaminaBuyable"));
        game.Call("UserData", "SetLong", "BuyRecoveryActionMaxUpCount", 6L);
        Assert.False((bool)game.Call("StaminaModel", "IsStaminaBuyable"));
        Assert.Equal(110L, game.Call("StaminaModel", "GetStaminaMax"));
        server.Stop();
    }
}
