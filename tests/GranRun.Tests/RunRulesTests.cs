/*
 * Checks the game's rules by calling GameData, Mission, PoolingManager, GameCoinManager,
 * PlayerData and stCell directly, mostly without loading a scene: how run events reach the active
 * missions, how the multiplier is summed, how pools reuse objects, how secure values survive a
 * reload and how cells link up. Only the second test plays a run through commands. SetHolding
 * makes the set holding a chosen mission current and active, so the next reported event goes to
 * it.
 */
using System;
using UnityEngine;
using Xunit;

public class RunRulesTests : GameTest
{
    static MissionSet SetHolding(string missionName)
    {
        // Takes the first set naming the mission in any of its three slots.
        int i = Array.FindIndex(Mission.MissionSets, s => s.MissionA.Name == missionName || s.MissionB.Name == missionName || s.MissionC.Name == missionName);
        Mission.CurrentMissionIndex = i;
        Mission.MissionSets[i].Activate();
        return Mission.MissionSets[i];
    }

    [Fact]
    public void RunReportsCoinsDistanceAndScoreToTheActiveMissions()
    {
        Mission.LoadAll(); // fresh save: set 1 is collect 500 coins, run 2,000 m, score 50,000
        MissionSet set = Mission.MissionSets[0];
        GameData.CoinsCollectedOnRun = 0;
        // With double coins and no magnet, three coins count as six, and the collect mission gets
        // six; distance and score go to the other two missions.
        GameData.HasDoubleCoinsUpgrade = true;
        GameData.MagnetTimeRemaining = 0;

        GameData.AddCoinsToRun(3);
        GameData.AddDistanceToRun(25);
        GameData.AddScoreToRun(120);

        Assert.Equal(6, GameData.CoinsCollectedOnRun);
        Assert.Equal(6, set.MissionA.Progress);
        Assert.Equal(25, set.MissionB.Progress);
        Assert.Equal(120, set.MissionC.Progress);

        MissionSet magnet = SetHolding("Mission 23"); // collect 200 coins with the magnet
        GameData.AddCoinsToRun(1);
        // Double coins is still on, so only the coin taken while magnet time remains counts, as
        // two.
        GameData.MagnetTimeRemaining = 5;
        GameData.AddCoinsToRun(1);
        Assert.Equal(2, magnet.MissionB.Progress);

        MissionSet costume = SetHolding("Mission 53"); // run 5,000 m in a costume
        PlayerData.SkinSelected = 0;
        GameData.AddDistanceToRun(25);
        // Skin 0 is the plain character; only the 25 m run in costume 2 counts.
        PlayerData.SkinSelected = 2;
        GameData.AddDistanceToRun(25);
        Assert.Equal(25, costume.MissionC.Progress);

        MissionSet oneRun = SetHolding("Mission 87"); // 1,000,000 points in one run
        GameData.ScoreThisRun = 0;
        // Two additions totalling 900,000, short of the million, leave the one-run mission at
        // zero.
        GameData.AddScoreToRun(600000);
        GameData.AddScoreToRun(300000);
        Assert.Equal(0, oneRun.MissionA.Progress);
    }

    [Fact]
    public void ARunReportsItsDistanceAndJumpsAndSurvivesAMarathon()
    {
        Start();
        Run("tap ScreenButton");
        Run("wait 6");

        MissionSet first = Mission.MissionSets[0]; // run 2,000 m
        Assert.True(GameData.DistanceThisRun > 0);
        // The distance mission's progress matches the distance run so far.
        Assert.Equal(GameData.DistanceThisRun, first.MissionB.Progress);

        MissionSet jumps = SetHolding("Mission 6"); // jump 20 times
        // A single up key counts one jump.
        Run("key UpArrow");
        Assert.Equal(1, jumps.MissionC.Progress);

        GameData.DistanceThisRun = 42195; // past the marathon, with no coins: achievement 5 is checked after the distance ones
        GameData.CoinsCollectedOnRun = 0;
        Run("wait 0.1");
        // Index 4 is achievement 5, as the list counts from zero.
        Assert.Equal(1, AchievementData.Achievements[4].Progress);
    }

    [Fact]
    public void MultiplierIsTheMissionsTotalWithCostumeAndBar()
    {
        PlayerData.SkinSelected = 0;
        Mission.CurrentMissionIndex = 3;
        GameData.ScoreCoinMultiplier = 0;
        GameData.CalculateMultiplier();
        int plain = GameData.GetCurrentInGameMultiplier();
        // Plain skin, set index 3 and an empty bar give the completed achievements plus 3; set 4
        // adds 1, costume 7 adds 5 and a bar of 2 adds 2.
        Assert.Equal(AchievementData.CompletedAchievements() + 3, plain);

        PlayerData.SkinSelected = 7; // +5 costume
        Mission.CurrentMissionIndex = 4;
        GameData.ScoreCoinMultiplier = 2;
        GameData.CalculateMultiplier();
        Assert.Equal(plain + 1 + 5 + 2, GameData.GetCurrentInGameMultiplier());
    }

    [Fact]
    public void PoolReusesRecycledInstancesOfTheSamePrefabOnly()
    {
        var prefab = new GameObject("Tile");
        GameObject a = PoolingManager.Create(prefab);
        GameObject b = PoolingManager.Create(prefab, new Vector3(0, 0, 6), Quaternion.identity);
        // With nothing recycled, two creates of one prefab give two objects.
        Assert.NotSame(a, b);

        PoolingManager.Recycle(a);
        Assert.False(a.activeSelf);
        // A recycled object is hidden and goes to no other prefab; the same prefab gets it back,
        // shown again and moved to the new position.
        Assert.NotSame(a, PoolingManager.Create(new GameObject("Other")));
        GameObject c = PoolingManager.Create(prefab, new Vector3(0, 0, 12), Quaternion.identity);
        Assert.Same(a, c);
        Assert.True(c.activeSelf);
        Assert.Equal(12f, c.transform.position.z);

        var loose = (GameObject)UnityEngine.Object.Instantiate(prefab); // not made by the pool (start tile, pickups)
        // A loose instance can be recycled, which hides it, but is never handed out again.
        PoolingManager.Recycle(loose);
        Assert.False(loose.activeSelf);
        Assert.NotSame(loose, PoolingManager.Create(prefab));
    }

    [Fact]
    public void CoinManagerSpawnsFromItsPoolAndCountsTheRun()
    {
        var prefab = new GameObject("Coin");
        prefab.AddComponent<Coin>();
        var manager = new GameObject("Coins").AddComponent<GameCoinManager>();
        manager.CoinPrefab = prefab;
        // Two coins are pooled; after DestroyAllCoins both are free, so a third spawn returns null
        // and the run's count is 2.
        manager.CreateCoins(2);
        manager.DestroyAllCoins();

        Coin first = manager.SpawnCoin(new Vector3(0, 0.05f, 1));
        Coin second = manager.SpawnCoin(Vector3.zero);
        Assert.Null(manager.SpawnCoin(Vector3.zero));
        Assert.Equal(2, GameCoinManager.CoinsSpawnedThisRun);
        Assert.Equal(1f, first.Position.z);

        manager.DestroyCoin(first, CoinDestroyReason.PLAYER_PICKUP);
        // A picked-up coin returns to the pool and is the next one spawned; DestroyAllCoins zeroes
        // the count and deactivates each coin.
        Assert.Same(first, manager.SpawnCoin(Vector3.one));

        manager.DestroyAllCoins();
        Assert.Equal(0, GameCoinManager.CoinsSpawnedThisRun);
        Assert.False(second.IsActive);
    }

    [Fact]
    public void SecureValuesSurviveARestartAndReadZeroWhenEdited()
    {
        PlayerData.Gems = 40;
        // Gems and a secure integer are saved and the prefs file reloaded, as at a restart;
        // GemsToSpend is filled from the saved gems.
        PlayerData.SetIntSecure("dblCoins", 1);
        PlayerPrefs.Save();

        Engine.SetPrefsFile(m_Prefs); // the game starts again
        GameData.LoadSavedData();
        Assert.Equal(40, GameData.GemsToSpend);
        Assert.Equal(1, PlayerData.GetIntSecure("dblCoins"));

        // A plain integer under the scrambled key bypasses the secure setter, so reading it gives
        // 0.
        PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip("GemValue"), 9999); // edited by hand
        Assert.Equal(0, PlayerData.Gems);
    }

    [Fact]
    public void CellJoinsOnToThePreviousCellAndTurnsFromIt()
    {
        // Each cell links back by NeighbourS, which GetNeighbour returns; a cell heading other
        // than its previous cell is a corner, and the start, with no previous cell, is not.
        var start = new stCell(Vector3.zero, enCellDir.North, enCellType.Run);
        var straight = new stCell(new Vector3(0, 0, 6), enCellDir.North, enCellType.Run) { NeighbourS = start };
        var corner = new stCell(new Vector3(0, 0, 12), enCellDir.East, enCellType.Run) { NeighbourS = straight };
        start.NeighbourN = straight;
        straight.NeighbourN = corner;

        Assert.Same(start, straight.GetNeighbour());
        Assert.Same(straight, corner.GetNeighbour());
        Assert.True(corner.IsCorner());
        Assert.False(straight.IsCorner());
        Assert.False(start.IsCorner());
    }
}
