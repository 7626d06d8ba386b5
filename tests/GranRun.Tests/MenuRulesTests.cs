/*
 * Drives the menu stack through text commands: buying store upgrades with enough and too few
 * coins, pushing and popping menus, quitting from the last menu, and pausing and resuming a run.
 * Every test begins on the main menu, because the constructor calls Start after the base class has
 * reset the engine, the save file and the game's statics. Each Run call fails the test at once if
 * the command answers with anything but an empty string.
 */
using UnityEngine;
using Xunit;

public class MenuRulesTests : GameTest
{
    public MenuRulesTests()
    {
        Start();
    }

    /// <summary>
    /// The balance is set before the store opens, so it shows exactly this many coins, and the type
    /// check ensures later taps land on the store's buttons.
    /// </summary>
    void OpenStore(int coins)
    {
        PlayerData.Coins = coins;
        Run("tap StoreButton");
        Run("wait 1");
        Assert.IsType<MenuStore>(Top);
    }

    [Fact]
    public void BuyingAnUpgradeWithEnoughCoinsSpendsThePrice()
    {
        int price = PlayerData.TimeSlowPrices[0];
        // Fifty over the first price, so a purchase must leave exactly 50 coins and one level of
        // the upgrade.
        OpenStore(price + 50);

        Run("tap SlowTimeProduct.ParentObject");

        Assert.Equal(1, PlayerData.TimeSlow);
        Assert.Equal(50, PlayerData.Coins);
    }

    [Fact]
    public void BuyingAnUpgradeWithTooFewCoinsChangesNothingAndOffersMoreCoins()
    {
        int price = PlayerData.TimeSlowPrices[0];
        // One coin short of the first price, the smallest balance that must be refused.
        OpenStore(price - 1);

        // The refusal dialog writes its text to the console, so Printed captures it; answering no
        // spends nothing and leaves the store on top.
        Assert.Contains("NOT ENOUGH COINS!", Printed(() => Run("tap SlowTimeProduct.ParentObject")));
        Run("answer no");

        Assert.Equal(0, PlayerData.TimeSlow);
        Assert.Equal(price - 1, PlayerData.Coins);
        Assert.IsType<MenuStore>(Top);

        Run("tap SlowTimeProduct.ParentObject");
        // Answering yes to the same dialog leaves the store for the buy-more-coins menu.
        Run("answer yes");
        Assert.IsType<MenuMoreCoins>(Top);
    }

    [Fact]
    public void OpeningAMenuPushesItAndBackPopsIt()
    {
        MenuMain main = Menu<MenuMain>();
        MenuOptions options = Menu<MenuOptions>();
        Assert.Same(main, Top);

        Run("tap OptionsButton");
        Run("wait 1");

        Assert.Same(options, Top);
        // Opening a menu pushes it rather than replacing the main menu, so the stack holds two and
        // only the top panel is showing.
        Assert.Equal(2, NMenuManager.Manager.MenuStack.Count);
        Assert.True(options.IsPanelShowing());
        Assert.False(main.IsPanelShowing());

        Run("key Escape");
        Run("wait 1");

        Assert.Same(main, Top);
        Assert.Single(NMenuManager.Manager.MenuStack);
        Assert.True(main.IsPanelShowing());
        Assert.False(options.IsPanelShowing());
    }

    [Fact]
    public void PoppingTheLastMenuQuits()
    {
        // Escape on the only menu asks first; the quit request waits for a yes, after which the
        // stack is empty.
        Run("key Escape");
        Assert.False(Engine.QuitRequested);

        Run("answer yes");
        Run("wait 1");

        Assert.Empty(NMenuManager.Manager.MenuStack);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PausePausesTheRunAndResumeCountsDownBackToPlaying()
    {
        Run("tap ScreenButton");
        Run("wait 1");
        // The run's intro cutscene must end before the play menu can be checked; at most 100 waits
        // of 0.1 s, ten seconds in all.
        for (int i = 0; i < 100 && (GameData.IsCutscenePlaying || GameData.IsCameraInCutscene); i++)
        {
            Run("wait 0.1");
        }
        Assert.IsType<MenuPlay>(Top);
        Assert.Equal(GameState.Playing, GameData.GameState);

        Run("key Escape");

        Assert.IsType<MenuPause>(Top);
        Assert.Equal(GameState.Pause, GameData.GameState);
        Assert.True(GameData.IsPaused);

        // Resuming puts the play menu back at once, but the state stays Pause while the countdown
        // runs; a wait of 3.1 s is long enough for it to return to Playing.
        Run("key Escape");

        Assert.IsType<MenuPlay>(Top);
        Assert.False(GameData.IsPaused);
        Assert.Equal(GameState.Pause, GameData.GameState);
        Run("wait 3.1");
        Assert.Equal(GameState.Playing, GameData.GameState);
    }
}
