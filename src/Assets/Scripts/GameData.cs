/*
 * Static state shared by the menus and the run: the game state and pause flags, the current run's
 * cell, timer, distance, score and coins, balances and upgrade levels, powerup and resurrection
 * timers, chav and token bookkeeping, and options. LoadSavedData copies the saved PlayerData
 * values into the spend and level fields. The Add methods grow the run totals and report to
 * Mission progress as they go. CalculateMultiplier must run before GetCurrentInGameMultiplier,
 * which reads the sum it caches.
 */
using System.Collections.Generic;

public static class GameData
{
	public static GameState GameState = GameState.MainMenu;
	public static bool IsPaused;
	public static bool IsCameraInCutscene;
	public static bool IsCutscenePlaying;
	public static bool IsInTutorial;
	public static string VersionNumber;

	// The run
	public static stCell PlayerCurrentCell;
	public static float PlayerTimer;
	public static float PlayerRunSpeed;
	public static int DistanceThisRun;
	public static float ScoreThisRun;
	public static int ScoreCoinMultiplier;
	public static float MultiplierHeight;
	public static float MultiplierGlowTime;
	public static int BestScore;
	public static bool HitHighscore;
	public static int CoinsCollectedOnRun;
	public static string CoinHUDString;
	public static int CoinsMissed;
	public static int CoinsSpawned;
	public static bool HasDoubleCoinsUpgrade;
	public static int PowerupsCollected;

	// Balances, consumables and upgrade levels
	public static int CoinsToSpend;
	public static int GemsToSpend;
	public static int DoubleJumpQuantity;
	public static string DoubleJumpHUDString;
	public static int ResurrectionQuantity;
	public static string ResurrectionHUDString;
	public static int SuperResurrectionQuantity;
	public static int BoostQuantity;
	public static int SuperBoostQuantity;
	public static int TimeSlowlevel;
	public static int SprintLevel;
	public static int InvincibilityLevel;
	public static int CoinMultiplierLevel;
	public static int MagnetLevel;
	public static int TripleValueLevel;

	// Resurrections, boosts and powerups
	public static bool IsResurrectionActive;
	public static bool IsSuperResurrectionActive;
	public static float ResurrectionTimeLeft;
	public static float ResurrectionCooldownLeft;
	public static int ResurrectionsThisRun;
	public static int BoughtResurrectionsThisRun;
	public static bool IsBoosting;
	public static bool IsSuperBoosting;
	public static bool IsSprinting;
	public static bool IsInvincible;
	public static int SlowTimePickup = -10000;
	public static int SprintDistancePickup = -10000;
	public static int InvincibilityDistancePickup = -10000;
	public static int TripleValueDistancePickup = -10000;
	public static float TimeSlowRemaining;
	public static float MagnetTimeRemaining;

	// Chavs, track and tokens
	public static int ChavsHit;
	public static int ChavsSpawned;
	public static int ChavsAboutToSpawn;
	public static int ChavsBashedOnRun;
	public static int ChavTilesRemaining;
	public static float ChavTimeUntilAvailable = 10;
	public static List<enCellType> TileForceSpawnList = new List<enCellType>();
	public static enCellTheme CurrentTheme;
	public static float ThemeChangeTimer;
	public static bool UsingDistanceCulling;
	public static int mysteryTokenDistance;
	public static int collectableTokenDistance;
	public static bool hasGotMysteryBoxTokenThisRun;
	public static bool hasGotCollectableThisRun;

	// Options and social
	public static bool AllowTilting;
	public static float OptionSensitivity;
	public static float OptionSoundVolume = 1f;
	public static float OptionMusicVolume = 1f;
	public static float CameraZRotation;
	public static bool HasPostedToFacebook;
	public static bool HasPostedToTwitter;
	public static bool HasSeenDeathScreenThisRun;
	public static bool HasJustBeenInRun;

	/// <summary>
	/// Cached by CalculateMultiplier; it stays 0 until then, which GetCurrentInGameMultiplier
	/// raises to 1.
	/// </summary>
	private static int m_Multiplier;

	public static void LoadSavedData()
	{
		CoinsToSpend = PlayerData.Coins;
		GemsToSpend = PlayerData.Gems;
		BestScore = (int)PlayerData.BestScore;
		DoubleJumpQuantity = PlayerData.DoubleJump;
		ResurrectionQuantity = PlayerData.Resurrection;
		SuperResurrectionQuantity = PlayerData.SuperResurrection;
		BoostQuantity = PlayerData.Boost;
		SuperBoostQuantity = PlayerData.SuperBoost;
		TimeSlowlevel = PlayerData.TimeSlow;
		SprintLevel = PlayerData.Sprint;
		InvincibilityLevel = PlayerData.Invincibility;
		CoinMultiplierLevel = PlayerData.CoinMultiplier;
		MagnetLevel = PlayerData.Magnet;
		TripleValueLevel = PlayerData.TripleValue;
	}

	// The total the Missions screen shows, plus the costume's bonus.
	public static void CalculateMultiplier()
	{
		// Example: 3 completed achievements, mission index 5 and a costume bonus of 2 give 10.
		m_Multiplier = AchievementData.CompletedAchievements() + Mission.CurrentMissionIndex + PlayerData.CostumeMultiplierIncrease;
	}

	public static int GetCurrentInGameMultiplier()
	{
		// The cached sum counts as at least 1 before ScoreCoinMultiplier is added: a sum of 0 with
		// ScoreCoinMultiplier 2 gives 3, a sum of 10 gives 12.
		return System.Math.Max(1, m_Multiplier) + ScoreCoinMultiplier;
	}

	public static void AddDistanceToRun(int distance)
	{
		DistanceThisRun += distance;
		Mission.AddProgressToMissions(MissionType.RunDistance, distance);
		// Any skin other than 0 also counts toward the other-character distance mission.
		if (PlayerData.SkinSelected != 0)
		{
			Mission.AddProgressToMissions(MissionType.RunDistanceAsOtherCharacter, distance);
		}
	}

	public static void AddScoreToRun(float score)
	{
		ScoreThisRun += score;
		Mission.AddProgressToMissions(MissionType.GainPoints, score);
		// The single-run mission is given the run's whole total, not this gain, and only when
		// HasCompletedGoal returns true for that total.
		if (Mission.HasCompletedGoal(MissionType.GainPointsInSingleRun, ScoreThisRun))
		{
			Mission.AddProgressToMissions(MissionType.GainPointsInSingleRun, ScoreThisRun);
		}
	}

	public static void AddCoinsToRun(int coins)
	{
		if (HasDoubleCoinsUpgrade)
		{
			// Doubling comes before both the run total and the mission progress, so both see the
			// doubled count: 5 coins count as 10.
			coins *= 2;
		}
		CoinsCollectedOnRun += coins;
		Mission.AddProgressToMissions(MissionType.CollectCoins, coins);
		// Coins taken while the magnet timer is above zero also count toward the magnet mission.
		if (MagnetTimeRemaining > 0)
		{
			Mission.AddProgressToMissions(MissionType.PickupWithMagnet, coins);
		}
	}
}
