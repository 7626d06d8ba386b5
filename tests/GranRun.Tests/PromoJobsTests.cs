/*
 * Checks the promotion menus and coin offers: the offer wall, the day-counting holiday promotions,
 * the coin-priced costume offer after a new save's first death, and the update notice read from
 * server data. Promotions keep their day count in secure integers and their last day in a
 * timestamp under a scrambled key, so a test either seeds both before Start or lets a fresh save
 * count its first day. Store purchases complete only when ApprovePurchase is called on the in-app
 * instance, and results are read from PlayerData and from the text Show prints for the top menu.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class PromoJobsTests : GameTest
{
    /// <summary>
    /// Seeds a promotion's completed-day count through the secure setter and its timestamp as
    /// yesterday, so the next opening counts one more day; with 6 saved, as the Cupid test shows,
    /// that opening is the seventh and last.
    /// </summary>
    static void SaveDays(string countKey, string stampKey, int days)
    {
        PlayerData.SetIntSecure(countKey, days);
        // The timestamp goes through DateTime.ToString with no format, so it is written in the
        // current culture's pattern.
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(stampKey), DateTime.Now.AddDays(-1).ToString());
    }

    void OpenOfferWall()
    {
        // The offer wall is reached through the coin counter's menu, which the wall's back button
        // returns to; each tap gets a second for the transition.
        Run("tap CoinPressHandler");
        Run("wait 1");
        Run("tap OfferWallButton");
        Run("wait 1");
        Assert.IsType<MenuOfferWall>(Top);
    }

    [Fact]
    public void OfferWallOffersVideoAndSocialTilesButGrantsNothingWithoutTheServices()
    {
        Start();
        OpenOfferWall();
        string wall = Show();
        Assert.Contains("Watch A Video", wall);
        Assert.Contains("Like us on Facebook", wall);
        Assert.Contains("Follow Us!", wall);
        Assert.Contains("Share!", wall);

        string printed = Printed(() =>
        {
            // Each tile is tapped by its shown name and given three seconds for a reward; with no
            // video or social services behind them, nothing prints a congratulation and coins and
            // gems stay at zero.
            foreach (var tile in new[] { "9 Offer_btn_Random 0", "7 Offer_btn_Coins 1", "6 Offer_btn_Coins 2", "5 Offer_btn_Coins 3" })
            {
                Run("tap " + tile);
                Run("wait 3");
            }
        });

        Assert.DoesNotContain("Congratulations", printed);
        Assert.Equal(0, PlayerData.Coins);
        Assert.Equal(0, PlayerData.Gems);
        Run("tap BackButton");
        Run("wait 1");
        Assert.IsType<MenuMoreCoins>(Top);
    }

    [Fact]
    public void OfferWallLeavesOutTheRewardsAlreadyEarned()
    {
        PlayerData.FacebookLiked = 1;
        PlayerData.TwitterFollowed = 1;
        // The tweet time is stored in invariant format and the culture then switched to en-GB,
        // where day and month swap places, before the scene loads; the wall must still leave out
        // every reward already earned, and the old culture is restored even if loading throws.
        PlayerData.TwitterTweetTime = DateTime.Now.AddHours(-1).ToString(CultureInfo.InvariantCulture);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-GB"); // the device's region changed since the tweet
        try
        {
            Start();
            OpenOfferWall();
        }
        finally { CultureInfo.CurrentCulture = culture; }

        string wall = Show();
        Assert.Contains("Watch A Video", wall);
        Assert.DoesNotContain("Facebook", wall);
        Assert.DoesNotContain("Twitter", wall);
    }

    [Fact]
    public void XmasCountsOneDayADayAndAnApprovedPurchaseUnlocksTheSnowman()
    {
        Start();
        NMenuManager.Manager.DisplayXmas12DaysMenu();
        Run("wait 2");
        // A fresh save opening this menu counts its first day: one completed, eleven of the twelve
        // left.
        Assert.Contains("DaysRemainingLabel: 11", Show());
        Assert.Equal(1, PlayerData.GetIntSecure("XmasDaysCompleted"));

        Run("tap CloseButtonHandler");
        Run("wait 1");
        // Reopening on the same day counts no second day.
        NMenuManager.Manager.DisplayXmas12DaysMenu();
        Run("wait 2");
        Assert.Contains("DaysRemainingLabel: 11", Show());

        Run("tap BuyNowButtonHandler");
        Run("wait 2");
        // The tap alone unlocks nothing; the unlock waits for the purchase approval below.
        Assert.Equal(0, PlayerData.SkinSnowmanUnlocked);

        AVInAppUnity.Instance.ApprovePurchase(AVInAppUnity.Xmas12DaysPurchase);
        Run("wait 4");
        Assert.Equal(1, PlayerData.SkinSnowmanUnlocked);
        // An approved purchase completes all twelve days at once and unlocks the costume.
        Assert.Equal(12, PlayerData.GetIntSecure("XmasDaysCompleted"));

        Run("tap CostumeButtonHandler");
        Run("wait 1");
        Assert.Contains("NameLabel: Snowman", Show());
    }

    [Fact]
    public void CupidsSeventhDayUnlocksCupid()
    {
        // Yesterday's stamp with six days done makes this opening the seventh day, so the costume
        // unlocks with no purchase.
        SaveDays("CupidDaysCompleted", "CupidTimeStamp", 6);
        Start();
        NMenuManager.Manager.Display7DaysLoveMenu();
        Run("wait 2");
        Assert.Contains("DaysRemainingLabel: 0", Show());
        Run("wait 3");

        Assert.Equal(1, PlayerData.SkinCupidUnlocked);
        Assert.Equal(7, PlayerData.GetIntSecure("CupidDaysCompleted"));
        Run("tap CostumeButtonHandler");
        Run("wait 1");
        Assert.Contains("NameLabel: Cupid", Show());
    }

    [Fact]
    public void EasterCountsADayAndAnApprovedPurchaseUnlocksTheEasterBunny()
    {
        Start();
        NMenuManager.Manager.Display7DaysEasterMenu();
        Run("wait 1");
        // A seven-day promotion's first day leaves six.
        Assert.Contains("DaysRemainingLabel: 6", Show());

        Run("tap BuyNowButtonHandler");
        Assert.Equal(0, PlayerData.SkinEasterBunnyUnlocked);
        AVInAppUnity.Instance.ApprovePurchase(AVInAppUnity.Easter7DaysPurchase);
        Run("wait 1");

        Assert.Contains("DaysRemainingLabel: 0", Show());
        Assert.Equal(1, PlayerData.SkinEasterBunnyUnlocked);
    }

    [Fact]
    public void FootballPromoPurchaseUnlocksAndEquipsTheFootballerThenTriesItInARun()
    {
        Start();
        NMenuManager.Manager.DisplayFootballMenu();
        Run("wait 2");
        Assert.Contains("DaysRemainingLabel: 6", Show());

        AVInAppUnity.Instance.ApprovePurchase(AVInAppUnity.Football7DaysPurchase);
        Run("wait 4");
        Assert.Equal(1, PlayerData.SkinFootballerUnlocked);
        // The unlock also selects the costume; Escape from the costume menu then goes into a run
        // rather than back to the promotion.
        Assert.Equal((int)GranRunCharacters.CharacterNames.Footballer, PlayerData.SkinSelected);

        Run("tap CostumeButtonHandler");
        Run("wait 1");
        Assert.IsType<MenuCostume>(Top);
        Run("key Escape");
        Run("wait 2");
        Assert.IsType<MenuPlay>(Top);
    }

    [Fact]
    public void IndiaPromoIsHiddenPastItsDateAndItsLastDayUnlocksAndEquipsSlumboy()
    {
        // Six days saved make the next opening the last day, yet the main menu has no button or
        // label for this promotion.
        SaveDays("IndiaDaysCompleted", "IndiaTimeStamp", 6); // no record of when the first day was
        Start();
        // The tap command answers with an error message instead of an empty string, so Run would
        // fail; the answer is compared directly.
        Assert.Equal("no button India7DaysButtonHandler", m_Commands.Run("tap India7DaysButtonHandler"));
        Assert.DoesNotContain("India", Show());
        NMenuManager.Manager.DisplayIndiaMenu();
        Run("wait 5");

        Assert.Equal(1, PlayerData.SkinIndiaUnlocked);
        Assert.Equal((int)GranRunCharacters.CharacterNames.Slumboy, PlayerData.SkinSelected);
        Assert.Equal(7, PlayerData.GetIntSecure("IndiaDaysCompleted"));
    }

    /// <summary>
    /// Starts a run with dodging left to the player, so it ends at the first obstacle; a new save's
    /// first death shows the promotion, waited for in half-second steps for up to a minute.
    /// </summary>
    void DieOnANewSave(int coins)
    {
        PlayerData.Coins = coins;
        Start();
        Run("tap ScreenButton");
        for (int i = 0; i < 120 && !(Top is MenuPromotion); i++) Run("wait 0.5");
        Assert.IsType<MenuPromotion>(Top);
        Assert.Contains("characterPrice: 25,000", Show());
    }

    /// <summary>
    /// Lock state is read from the costume menu's character list, which stays in the scene while
    /// other menus are on top.
    /// </summary>
    static bool CuddlesLocked => Menu<MenuCostume>().Characters.IsCharacterLocked(GranRunCharacters.CharacterNames.CaptainCuddles);

    [Fact]
    public void PromotionSellsItsCostumeForCoinsThenEquipsIt()
    {
        DieOnANewSave(25000);
        int coins = PlayerData.Coins;

        // With enough coins one tap takes 25,000, unlocks and selects the costume; the promotion
        // stays on top until tapped again, which moves on to the results.
        Run("tap ButtonBuyCharacter");

        Assert.False(CuddlesLocked);
        Assert.Equal(coins - 25000, PlayerData.Coins);
        Assert.Equal((int)GranRunCharacters.CharacterNames.CaptainCuddles, PlayerData.SkinSelected);
        Assert.IsType<MenuPromotion>(Top);
        Run("tap ButtonBuyCharacter");
        Run("wait 1");
        Assert.IsType<MenuDeath>(Top);
    }

    [Fact]
    public void PromotionRefusesTooFewCoinsAndTheBackKeyClosesIt()
    {
        DieOnANewSave(0);
        int coins = PlayerData.Coins;

        Run("tap ButtonBuyCharacter");
        // Too few coins bring a dialog; answering no leaves the costume locked and the coins
        // unchanged.
        Run("answer no");
        Assert.True(CuddlesLocked);
        Assert.Equal(coins, PlayerData.Coins);

        Run("key Escape");
        Run("wait 1");
        Assert.IsType<MenuDeath>(Top);
    }

    /// <summary>
    /// A per-instance file name, so parallel or repeated tests never read each other's server data.
    /// </summary>
    readonly string m_WhatsNew = Path.Combine(Path.GetTempPath(), "granrun-whatsnew-" + Guid.NewGuid() + ".json");

    // the main menu shown again after the server's version (in a file) came in
    void ReturnToMainWithServerVersion(string version)
    {
        File.WriteAllText(m_WhatsNew, "{\"version\": \"" + version + "\", \"text\": \"Punks on skates!\"}");
        // The server address is pointed at the file right after the scene loads and before its
        // first wait, so the fetch during that second reads this version.
        Scene.Load();
        ((WhatsNewServerData)UnityEngine.Object.FindObjectOfType(typeof(WhatsNewServerData))).URLData = "file://" + m_WhatsNew;
        Run("wait 1");
        // Once fetched the file is removed; going to the options menu and back returns to the main
        // menu, which is when the notice can appear.
        File.Delete(m_WhatsNew);
        Run("tap OptionsButton");
        Run("wait 1");
        Run("key Escape");
        Run("wait 1");
    }

    [Fact]
    public void WhatsNewShowsANewerVersionAndLinksToTheStore()
    {
        // Between them, the two tests require the notice for 1.13.1 and none for 1.12.9.
        ReturnToMainWithServerVersion("1.13.1");

        Assert.IsType<MenuWhatsNew>(Top);
        Assert.Contains("Punks on skates!", Show());
        // The store link prints the address it opens, captured with Printed; closing the notice
        // leaves the main menu on top.
        Assert.Contains("OpenURL: market://details?id=com.torriro.angrygranrun", Printed(() => Run("tap OpenStore")));
        Run("tap CloseAdButton");
        Run("wait 1");
        Assert.IsType<MenuMain>(Top);
    }

    [Fact]
    public void WhatsNewStaysHiddenForAnOlderVersion()
    {
        ReturnToMainWithServerVersion("1.12.9");

        Assert.IsType<MenuMain>(Top);
    }
}
