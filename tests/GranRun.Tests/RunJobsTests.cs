/*
 * Plays whole runs frame by frame and checks what the player sees and keeps: the HUD labels,
 * obstacles, turns, power-ups, boosts, wings, the results screen, the tutorial and the mystery
 * box. Prefs are seeded before Start, and the forced-spawn list fixes the next cells so a test
 * meets exactly the obstacles it names. Play from the base class steps 30 frames a second and,
 * unless told not to, presses the key each cell asks for; Dies and WaitFor build on it and on the
 * wait command to reach the end of a run or a given menu.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunJobsTests : GameTest
{
    static MenuPlay Hud => Menu<MenuPlay>();

    static csGranRun Track => (csGranRun)UnityEngine.Object.FindObjectOfType(typeof(csGranRun));

    /// <summary>
    /// Without this flag a fresh save's first run is the tutorial, as the tutorial test shows.
    /// </summary>
    static void SkipTutorial() => PlayerPrefs.SetInt("FinishedTutorial", 1);

    /// <summary>
    /// Sets the day count to 1 and the start date to today in invariant format; tests that call it
    /// expect power-ups where today's letters would otherwise take their places.
    /// </summary>
    static void LettersDoneToday()
    {
        PlayerPrefs.SetInt("CurrentDay", 1);
        PlayerPrefs.SetString("StartingDate", DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// AddRange appends, so cells forced after a run has started line up behind any still waiting.
    /// </summary>
    static void Force(params enCellType[] cells) => GameData.TileForceSpawnList.AddRange(cells);

    /// <summary>
    /// Starts a run and checks, half a second later, that the play menu is on top.
    /// </summary>
    void Tap()
    {
        Run("tap ScreenButton");
        Run("wait 0.5");
        Assert.IsType<MenuPlay>(Top);
    }

    /// <summary>
    /// Dodging is off, so the player presses nothing and the run ends at the first obstacle.
    /// </summary>
    bool Dies(float seconds) => Play(() => GameData.GameState == GameState.Death, seconds, false);

    void WaitFor<T>(float seconds = 10) where T : IMenu
    {
        // Polls in tenths of a second, so the default ten seconds allows up to 100 waits.
        for (int i = 0; i < seconds * 10 && !(Top is T); i++) Run("wait 0.1");
        Assert.IsType<T>(Top);
    }

    [Fact]
    public void MainMenuOpensWithTheSavedCoins()
    {
        PlayerData.Coins = 1234;
        Start();

        Assert.IsType<MenuMain>(Top);
        // The saved balance is printed with a group separator, as N0 formats it.
        Assert.EndsWith("coins: 1,234  gems: 0", m_Commands.Run("show"));
    }

    [Fact]
    public void ARunPlaysTheIntroThenTheHudCountsScoreDistanceAndCoins()
    {
        SkipTutorial();
        Start();
        Tap();
        Assert.True(GameData.IsCutscenePlaying);
        Assert.Equal("0", Hud.ScoreLabel.text);
        // A coin's lane is its x offset from its cell divided by 0.24 and rounded: an offset of
        // -0.24 gives -1, 0 gives 0, 0.24 gives 1. Ledge cells are left out.
        var lanes = Track.m_cells.Where(c => c.m_Coins.Count > 0 && c.CellType is not (enCellType.LedgeLeft or enCellType.LedgeRight))
            .Select(c => Mathf.RoundToInt((c.m_Coins[0].Position.x - c.CellPosition.x) / 0.24f));
        Assert.Equal(new[] { -1, 0, 1 }, lanes.Distinct().OrderBy(l => l)); // the first rows of coins lie in all three lanes

        // With dodging on, the run must reach the 250 m label within 30 s, by which time the intro
        // camera is done.
        Assert.True(Play(() => Hud.DistancePanelLabel.text == "250m", 30));

        Assert.False(GameData.IsCameraInCutscene);
        Assert.Equal(GameData.ScoreThisRun.ToString("N0"), Hud.ScoreLabel.text);
        Assert.True(GameData.ScoreThisRun > 1000);
        Assert.True(GameData.CoinsCollectedOnRun > 0);
        Assert.Equal(GameData.CoinsCollectedOnRun.ToString("N0"), Hud.CoinLabel.text);
    }

    [Fact]
    public void JumpDoubleJumpAndSlideClearTheirObstacles()
    {
        SkipTutorial();
        PlayerData.DoubleJump = 1;
        // Two run cells, two jump obstacles, a duck obstacle, a gap and a run, in that order. The
        // double-jump flag is set after the run starts, so Dodge presses up again on the fourth
        // frame in the gap, spending the one double jump bought.
        Force(enCellType.Run, enCellType.Run, enCellType.JumpObstacle, enCellType.JumpObstacle, enCellType.DuckObstacle, enCellType.JumpGap, enCellType.Run);
        Start();
        Tap();
        m_DoubleJumpGaps = true;
        // The cola-can obstacle carries three can props as decoration.
        stCell cans = Track.m_cells.Find(c => c.DeathReason == "Cola Can");
        Assert.Equal(3, cans.m_deco.Count(d => d.name.Contains("SceneryCokeCanPrefab")));

        Assert.True(Play(() => GameData.DistanceThisRun >= 175, 20));

        Assert.Equal(GameState.Playing, GameData.GameState);
        Assert.Equal(0, GameData.DoubleJumpQuantity);
    }

    [Fact]
    public void TurnsAndLeanFollowCornersAndLedges()
    {
        SkipTutorial();
        Force(enCellType.Run, enCellType.Run, enCellType.CornerLeft, enCellType.Run, enCellType.CornerRight,
            enCellType.LedgeLeft, enCellType.LedgeRight, enCellType.Run);
        Start();
        Tap();

        // At 100 m the left corner has turned the player west; by 200 m the right corner and both
        // ledges are passed and the heading is north again.
        Assert.True(Play(() => GameData.DistanceThisRun >= 100, 20));
        Assert.Equal(enCellDir.West, GameData.PlayerCurrentCell.CellDirection);
        Assert.True(Play(() => GameData.DistanceThisRun >= 200, 20));

        Assert.Equal(GameState.Playing, GameData.GameState);
        Assert.Equal(enCellDir.North, GameData.PlayerCurrentCell.CellDirection);
    }

    [Fact]
    public void AnObstacleEndsTheRunOnTheResultsScreenThenPlayAgainAndHome()
    {
        SkipTutorial();
        Start();
        Tap();
        // A new save's first death shows the promotion; ButtonLater passes on to the results,
        // given three seconds to settle.
        Assert.True(Dies(30));
        WaitFor<MenuPromotion>(); // a new save's first death
        Run("tap ButtonLater");
        WaitFor<MenuDeath>();
        Run("wait 3");

        MenuDeath results = Menu<MenuDeath>();
        Assert.Equal(GameData.ScoreThisRun.ToString("N0"), results.ScoreValueLabel.text);
        Assert.Equal(GameData.DistanceThisRun + "m", results.DistanceValueLabel.text);
        Assert.Equal(GameData.CoinsCollectedOnRun.ToString(), results.CoinValueLabel.text);
        int coins = GameData.CoinsCollectedOnRun;
        // The run's coins are already in the saved balance while the results show.
        Assert.Equal(coins, PlayerData.Coins);

        Run("tap PlayAgainButton");
        Run("wait 0.5");
        Assert.IsType<MenuPlay>(Top);
        // Playing again starts from zero distance, and the second death goes straight to the
        // results, since the promotion appears only once.
        Assert.Equal(0, GameData.DistanceThisRun);
        Assert.True(Dies(30));
        WaitFor<MenuDeath>();
        Run("wait 3");

        Run("tap HomeButton");
        Run("wait 1");
        Assert.IsType<MenuMain>(Top);
        Assert.Equal(GameState.MainMenu, GameData.GameState);
        // Going home keeps both runs' coins in the saved balance.
        Assert.Equal(coins + GameData.CoinsCollectedOnRun, PlayerData.Coins);
    }

    [Fact]
    public void CoinsFillTheMultiplierBarUntilTheMultiplierRises()
    {
        SkipTutorial();
        Start();
        Tap();
        int multiplier = GameData.GetCurrentInGameMultiplier();
        Assert.Equal(multiplier + "x", Hud.MultiplierBarLabel.text);

        Transform bar = Hud.MultiplierBarFill.transform;
        // The bar's y scale tracks 370 times MultiplierHeight, so a height of 0.25 gives 92.5; the
        // wait ends once ten coins are in and the scale is within 0.01 of that.
        Assert.True(Play(() => GameData.CoinsCollectedOnRun >= 10 && Math.Abs(bar.localScale.y - 370f * GameData.MultiplierHeight) < 0.01f, 20));
        Assert.True(GameData.MultiplierHeight >= 0.1f);

        // When the bar fills, the label shows one more, ScoreCoinMultiplier is 1 and the height
        // restarts below 0.1.
        Assert.True(Play(() => Hud.MultiplierBarLabel.text == multiplier + 1 + "x", 90));
        Assert.Equal(1, GameData.ScoreCoinMultiplier);
        Assert.True(GameData.MultiplierHeight < 0.1f);
    }

    [Fact]
    public void ABoughtMagnetSpawnsAndIsPickedUp()
    {
        SkipTutorial();
        LettersDoneToday(); // today's letters take the power-ups' places until the word is done
        PlayerData.Magnet = 1;
        Start();
        Tap();

        Assert.True(Play(() => GameData.PowerupsCollected > 0, 60));

        // Just after pickup the bought magnet has between 5.5 and 6 seconds left.
        Assert.InRange(GameData.MagnetTimeRemaining, 5.5f, 6f);
    }

    [Fact]
    public void NoPowerUpSpawnsWithoutItsUpgrade()
    {
        SkipTutorial();
        LettersDoneToday();
        Start();
        Tap();
        csGranRun run = Track;

        // Play returns false because no cell ever holds a power-up in 40 s, while dodging carries
        // the run past 500 m.
        Assert.False(Play(() => run.m_cells.Exists(c => c.PowerUp != null), 40));
        Assert.True(GameData.DistanceThisRun >= 500);
    }

    [Fact]
    public void BashingPunksScoresAndPaysTwoCoinsEach()
    {
        SkipTutorial();
        // Four run cells cover the start; the three bash cells forced after the run begins come
        // behind them.
        Force(enCellType.Run, enCellType.Run, enCellType.Run, enCellType.Run);
        Start();
        Tap();
        Force(enCellType.ChavBash, enCellType.ChavBash, enCellType.ChavBash, enCellType.Run);
        Assert.True(Play(() => GameData.PlayerCurrentCell.CellType == enCellType.ChavBash, 20));
        float score = GameData.ScoreThisRun;

        Assert.True(Play(() => GameData.ChavsBashedOnRun >= 3, 10));

        Assert.Equal(2 * GameData.ChavsBashedOnRun, GameData.CoinsCollectedOnRun);
        // Across three bashes the score must rise by more than 50 × (1 + 2 + 3), which is 300.
        Assert.True(GameData.ScoreThisRun - score > 50 * (1 + 2 + 3));
        Run("wait 0.1");
        // A tenth of a second later the punk label ends with ChavsHit less one.
        Assert.EndsWith((GameData.ChavsHit - 1).ToString(), Hud.PunkPanelLabel.text);
    }

    // metres run in two seconds once the intro is over
    int BoostedDistance()
    {
        // The first two seconds let the intro pass; only the next two are measured.
        Run("wait 2");
        int from = GameData.DistanceThisRun;
        Run("wait 2");
        return GameData.DistanceThisRun - from;
    }

    [Fact]
    public void BoostAndSuperBoostCarryTheRunPastObstacles()
    {
        SkipTutorial();
        PlayerData.Boost = 1;
        PlayerData.SuperBoost = 1;
        Start();
        Tap();
        Run("tap SuperBoostButton");
        Assert.False(Hud.BoostButton.gameObject.activeSelf);
        // The super boost hides the ordinary boost button, and two seconds of it cover 225 to 275
        // m.
        Assert.InRange(BoostedDistance(), 225, 275); // a cell a second and 100 m a second

        Assert.True(Play(() => !GameData.IsSuperBoosting, 40, false));
        Assert.Equal(GameState.Playing, GameData.GameState);
        // The run survives the super boost, which ends at exactly SuperBoostDistance.
        Assert.Equal(PlayerData.SuperBoostDistance, GameData.DistanceThisRun);
        Assert.True(Dies(30));
        WaitFor<MenuPromotion>();
        Run("tap ButtonLater");
        WaitFor<MenuDeath>();
        Run("wait 3");
        // One run spends the bought super boost, so the next run shows no button for it.
        Assert.Equal(0, PlayerData.SuperBoost);

        Run("tap PlayAgainButton");
        Run("wait 0.5");
        Assert.False(Hud.SuperBoostButton.gameObject.activeSelf);
        Run("tap BoostButton");
        Assert.InRange(BoostedDistance(), 75, 125); // a cell a second and 25 m a second
        Assert.True(Play(() => !GameData.IsBoosting, 30, false));
        // An ordinary boost ends between BoostDistance and 25 m past it, and the run after it
        // spends the upgrade too.
        Assert.InRange(GameData.DistanceThisRun, PlayerData.BoostDistance, PlayerData.BoostDistance + 25);
        Assert.True(Dies(30));
        Assert.Equal(0, PlayerData.Boost);
    }

    [Fact]
    public void WingsTakeOneHitOnceTheCooldownIsOver()
    {
        SkipTutorial();
        PlayerData.Resurrection = 1;
        Start();
        Tap();
        Assert.True(Play(() => GameData.DistanceThisRun >= 25, 5, false));
        // Wings cannot be used during the cooldown at the start; three seconds later the same key
        // works.
        Run("key Space"); // still cooling down
        Assert.False(GameData.IsResurrectionActive);

        Run("wait 3");
        Run("key Space");
        Assert.True(GameData.IsResurrectionActive);
        // The active wings take one hit, so the run goes on, and the next death ends it with the
        // upgrade spent.
        Assert.True(Play(() => GameData.ResurrectionsThisRun == 1, 20, false));

        Assert.Equal(GameState.Playing, GameData.GameState);
        Assert.True(Dies(30));
        Assert.Equal(0, PlayerData.Resurrection);
    }

    [Fact]
    public void HomeFromPauseEndsTheRunAndTheNextRunStartsAfresh()
    {
        SkipTutorial();
        Start();
        Tap();
        Assert.True(Play(() => GameData.DistanceThisRun >= 50, 10));
        // P pauses as Escape does.
        Run("key P");
        Assert.IsType<MenuPause>(Top);

        Run("tap HomeButton");
        Run("wait 1");
        Assert.IsType<MenuMain>(Top);
        Assert.Equal(GameState.MainMenu, GameData.GameState);

        Tap();
        // A run started after going home begins with zero score.
        Assert.Equal(0, GameData.ScoreThisRun);
        Assert.True(Play(() => GameData.DistanceThisRun >= 50, 10));
        Assert.Equal(GameState.Playing, GameData.GameState);
    }

    [Fact]
    public void AFreshSaveRunsTheTutorialAndSavesItFinished()
    {
        Start();
        Tap();
        Assert.True(GameData.IsInTutorial);
        // The tutorial's first prompt is the up-arrow sprite, within 20 s.
        Assert.True(Play(() => Hud.PrimaryTutorialSprite.spriteName == "tut-desktop-up", 20));

        Assert.True(Play(() => !GameData.IsInTutorial, 90));

        Assert.Equal(GameState.Playing, GameData.GameState);
        // Loading the prefs file again shows the finished flag reached the file, not only memory.
        Engine.SetPrefsFile(m_Prefs);
        Assert.Equal(1, PlayerPrefs.GetInt("FinishedTutorial"));
    }

    [Fact]
    public void AMysteryBoxTokenFromARunOpensTheMysteryBox()
    {
        SkipTutorial();
        LettersDoneToday();
        PlayerPrefs.SetInt("SpecialShown", 1); // the promotion was shown today
        Start();
        Tap();
        GameData.mysteryTokenDistance = 0; // as a debug build places it

        // Collecting the token and then dying brings the mystery box menu.
        Assert.True(Play(() => GameData.hasGotMysteryBoxTokenThisRun, 60));
        Assert.True(Dies(30));

        WaitFor<MenuMysteryBox>();
    }
}
