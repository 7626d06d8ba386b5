/*
 * Drives the game's menus end to end through the scripted command runner from GameTest. Each test
 * seeds saved player state in PlayerData or PlayerPrefs before Start, since that state is read
 * when the game starts. It then sends tap, wait, key, slide and answer commands. Results are
 * checked through the text returned by Show, the menu in Top, or stored values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopJobsTests : GameTest, IDisposable
{
    // A finished word is kept in a static: the next test's run would spawn no letters.
    void IDisposable.Dispose()
    {
        DailyTaskManager.SpawningLetters = true;
        // Runs the base cleanup only after the static flag is restored.
        Dispose();
    }

    /// <summary>
    /// Sends a tap and then a wait so a menu change finishes before the next check; Tap("X", 0.5f)
    /// runs "tap X" then "wait 0.5".
    /// </summary>
    void Tap(string button, float wait = 1)
    {
        Run("tap " + button);
        Run("wait " + wait);
    }

    [Fact]
    public void MissionsShowProgressAndASkipCostsItsPriceOrIsRefused()
    {
        PlayerData.Coins = 600;
        Start();
        // The 120 metres are added before the menu opens, so the second tab shows them against its
        // 2,000 goal.
        GameData.AddDistanceToRun(120);
        Tap("MissionsButton");
        Assert.Contains("MissionTabs[1].Progress: 120 / 2,000", Show());

        // A skip that can be paid for costs 500, taking 600 coins to 100 and saving the goal of
        // 500 as the mission's progress.
        Tap("MissionTabs[0].FinishMissionButton");

        string shown = Show();
        Assert.Contains("MissionTabs[0].FinishMission: MISSION COMPLETE", shown);
        Assert.Contains("MissionTabs[0].Progress: 500 / 500", shown);
        Assert.Contains("coins: 100", shown);
        Assert.Equal(500, PlayerData.GetIntSecure("MMission 1"));

        // With only 100 coins the skip is refused: the label, the progress and the coins all stay
        // as they were.
        Tap("MissionTabs[1].FinishMissionButton");

        shown = Show();
        Assert.Contains("MissionTabs[1].FinishMission: SKIP MISSION", shown);
        Assert.Contains("MissionTabs[1].Progress: 120 / 2,000", shown);
        Assert.Equal(100, PlayerData.Coins);
    }

    [Fact]
    public void SkippingTheLastMissionOffersTheLastTenSetsAgainAndSavesThemReset()
    {
        foreach (MissionSet set in Mission.MissionSets)
            foreach (Mission m in new[] { set.MissionA, set.MissionB, set.MissionC })
                PlayerData.SetIntSecure("M" + m.Name, m.Name == "Mission 116" ? 0 : (int)m.Goal);
        PlayerData.Coins = 25000;
        Start();
        Tap("MissionsButton");

        // Printed captures the output written while the third tab's skip is tapped.
        Assert.Contains("Would You Like to Complete Last 10 Again?", Printed(() => Tap("MissionTabs[2].FinishMissionButton")));
        Run("answer yes");
        Tap("PlayButton", 5); // a run saves the missions once its intro is over

        // With N sets, accepting puts the current index at N - 10, and the last ten sets, Mission
        // 88 among them, are saved back to zero.
        Assert.Equal(Mission.MissionSets.Length - 10, Mission.CurrentMissionIndex);
        Assert.Equal(0, PlayerData.GetIntSecure("MMission 116"));
        Assert.Equal(0, PlayerData.GetIntSecure("MMission 88"));
    }

    [Fact]
    public void AchievementsScreenListsEachWithItsProgress()
    {
        PlayerPrefs.SetInt("0xB16B00B510", 7); // Bad Luck Brian, saved by an earlier session
        // With every powerup at level 1, "Early Upgrades" is met while the level-5 "Wonder Gran"
        // is not.
        PlayerData.TimeSlow = PlayerData.Sprint = PlayerData.Invincibility = PlayerData.CoinMultiplier = PlayerData.Magnet = PlayerData.TripleValue = 1;
        Start();
        Tap("MissionsButton");
        Tap("AchievementsButton");

        string shown = Show();
        Assert.IsType<MenuAchievements>(Top);
        Assert.Contains("Bad Luck Brian: Fail to reach 750m 50 times. 7 / 50", shown);
        Assert.Contains("Early Upgrades: All level 1 powerups 1 / 1", shown);
        Assert.Contains("Wonder Gran: All level 5 powerups 0 / 1", shown);
    }

    [Fact]
    public void BuyingACostumeEquipsItForTheNextRun()
    {
        PlayerData.Coins = 6000;
        Start();
        Tap("MoreCoinsButton");
        // One step right reaches the costume priced at 5,000.
        Run("key RightArrow");
        Run("wait 0.5");
        Assert.Contains("MoneyParent/CoinLabel: 5,000\nNameLabel: Gingerbreadman\nButtonLabel: BUY", Show());

        // Buying takes 6,000 coins down to 1,000 and equips the costume, so its price label is
        // gone.
        Tap("BuyButtonHandler", 0.5f);

        Assert.Contains("ButtonLabel: EQUIPPED", Show());
        Assert.DoesNotContain("CoinLabel", Show());
        Assert.Equal(1000, PlayerData.Coins);
        Assert.Equal((int)GranRunCharacters.CharacterNames.Gingerbreadman, PlayerData.SkinSelected);

        // Equipping the default costume and then the owned one again costs nothing, so coins stay
        // at 1,000.
        Run("key LeftArrow");
        Run("wait 0.5");
        Assert.Contains("NameLabel: Gran Original\nButtonLabel: EQUIP", Show());
        Tap("BuyButtonHandler", 0.5f);
        Assert.Equal(0, PlayerData.SkinSelected);
        Run("key RightArrow");
        Run("wait 0.5");
        Tap("BuyButtonHandler", 0.5f);
        Assert.Equal(1000, PlayerData.Coins);

        Tap("BackButtonHandler");
        // The run spawns the equipped costume as a root object with Unity's "(Clone)" suffix.
        Tap("ScreenButton");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>(), g => g.name == "Gingerbreadman(Clone)" && g.transform.parent == null);
    }

    [Fact]
    public void PrizeWallOpensFromTheMainMenuAndSellsAMysteryBoxOrRefuses()
    {
        // 749 is one coin under the box price, and answering no leaves the prize menu and the
        // coins unchanged.
        PlayerData.Coins = 749;
        Start();
        Tap("openPopup");
        Assert.IsType<MenuMysteryPrize>(Top);

        Tap("buyToken");
        Run("answer no");
        Assert.IsType<MenuMysteryPrize>(Top);
        Assert.Equal(749, PlayerData.Coins);

        // Exactly 750 buys a box and leaves no coins.
        PlayerData.Coins = 750;
        Tap("buyToken");
        Assert.IsType<MenuMysteryBox>(Top);
        Assert.Equal(0, PlayerData.Coins);
    }

    [Fact]
    public void TenMysteryBoxesGiveTheirPrizesAndTokensUnlockACostume()
    {
        // The ten-box pack costs the full 7,000.
        PlayerData.Coins = 7000;
        PlayerData.SetCharacterTokenUnlocked("CharacterToken1", 20); // 5 more Zappers unlock the Alien
        Start();
        Tap("StoreButton");
        Tap("MysteryBoxProductMore.ParentObject");
        Assert.IsType<MenuMysteryBox>(Top);
        Assert.Equal(0, PlayerData.Coins);

        // Each closeScreen shows the next box's prize after a 2.1 second wait.
        Tap("tokenButton", 7);
        var prizes = new[] { Show() }.ToList();
        for (int i = 1; i < 10; i++)
        {
            Tap("closeScreen", 2.1f);
            prizes.Add(Show());
        }
        Tap("closeScreen");

        string[] first = { "1000x Coins", "5x Zappers", "2x Resurrections", "1x Gem", "1x Double Jump", "1x Boost" };
        for (int i = 0; i < first.Length; i++) Assert.Contains("rewardLabel: " + first[i] + "\n", prizes[i]);
        // The second prize's 5 Zappers raise the seeded 20 to the count that unlocks the Alien,
        // which is then selected.
        Assert.Contains("collectableLabel: Alien Unlocked!", prizes[1]);
        Assert.Equal((int)GranRunCharacters.CharacterNames.Alien, PlayerData.SkinSelected);
        Assert.False(Menu<MenuCostume>().Characters.IsCharacterLocked(GranRunCharacters.CharacterNames.Alien));
        // Uses >= because the four drawn prizes can add more of the same items.
        Assert.True(PlayerData.Coins >= 1000 && PlayerData.Gems >= 1 && PlayerData.Resurrection >= 2 && PlayerData.DoubleJump >= 1 && PlayerData.Boost >= 1);
        Assert.IsType<MenuStore>(Top);
        Assert.Equal(first.Length, PlayerPrefs.GetInt("CurrentMysteryBox")); // the scripted prizes come once; the rest are drawn
        var sheet = (MysterySpreadsheet)UnityEngine.Object.FindObjectOfType(typeof(MysterySpreadsheet));
        Assert.Equal(new[] { 25000, 10, 3 }, sheet.jackPotObjectValue); // drawn from the jackpot table
    }

    [Fact]
    public void CollectingTheLastLetterInARunPaysTheDailyReward()
    {
        // The finished tutorial lets the run start at once, and 3 of the 4 letters in "gran" are
        // already collected.
        PlayerPrefs.SetInt("FinishedTutorial", 1);
        PlayerPrefs.SetString("CurrentWord", "gran");
        PlayerPrefs.SetInt("NumLetters", 3);
        DailyTaskManager.SpawningLetters = true;
        Start();
        Tap("ScreenButton");

        // Play steps the run, at most 300 times, until the last letter ends letter spawning.
        Assert.True(Play(() => !DailyTaskManager.SpawningLetters, 300));
        Assert.Equal(500, PlayerData.Coins);
        // The day counter moves to 1, so the next day's reward shows as 1,000.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentDay"));
        Run("wait 1");
        Assert.Contains("AchievementSubTitleLabel: 500 coin reward!", Show());

        Run("key Escape");
        Tap("HomeButton");
        Tap("DailyTaskButton");
        string shown = Show();
        Assert.Contains("ReturnTomorrowAmountLabel: 1,000", shown);
        Assert.DoesNotContain("LettersLabel", shown);
    }

    [Fact]
    public void OptionsAreKeptAcrossARestart()
    {
        Start();
        Tap("OptionsButton");
        Run("slide SensitivitySlider 0.2");
        Run("slide SoundSlider 0.3");
        Run("slide MusicSlider 0.4");
        Tap("BackButton");
        Assert.IsType<MenuMain>(Top);

        // Resetting the engine and reloading the same prefs file stands for a restart, so only
        // saved values can survive.
        Engine.Reset();
        Engine.SetPrefsFile(m_Prefs);
        Start();
        Tap("OptionsButton");

        MenuOptions options = Menu<MenuOptions>();
        Assert.Equal(0.2f, options.SensitivitySlider.sliderValue);
        Assert.Equal(0.3f, options.SoundSlider.sliderValue);
        Assert.Equal(0.4f, options.MusicSlider.sliderValue);
        // The sound slider sets the game volume and the music slider sets the main camera's audio
        // volume.
        Assert.Equal(0.3f, GameData.OptionSoundVolume);
        Assert.Equal(0.4f, Camera.main.audio.volume);
    }

    [Fact]
    public void AMoreCoinsPurchaseIsRefusedUnpaidAndGrantsOnlyOnceApproved()
    {
        Start();
        Tap("CoinPressHandler");
        Assert.IsType<MenuMoreCoins>(Top);

        // Before approval the pack tap writes a failure and grants no coins.
        string said = Printed(() => Run("tap GoldPack3Button.ButtonHandler"));

        Assert.Contains("GoldPurchase failed", said);
        Assert.Equal(0, PlayerData.Coins);

        // Only the approval outside the menu grants the 300,000 coins.
        AVInAppUnity.Instance.ApprovePurchase(AVInAppUnity.GoldPurchase);

        Assert.Equal(300000, PlayerData.Coins);
        Assert.Contains("coins: 300,000", Show());
    }
}
