/*
 * Central store of tuning values: pack sizes, camera, movement, tile and coin generation,
 * powerups, death messages and a fixed tutorial cell order. Most entries are const and fixed at
 * compile time, while a few are mutable statics that can change while the game runs. The helper
 * functions at the end expose the version string and a gem switch.
 */
using UnityEngine;

public class GameConstants
{
    /// <summary>
    /// Returned by both VersionNumber and VersionBase, so the two always agree.
    /// </summary>
    private const string _BaseVersionNumber = "1.13.0";

    public static string VersionNumber
    {
        get
        {
            return _BaseVersionNumber;
        }
    }
    public const string FacebookAppID = "YOUR_FACEBOOK_APP_ID";



    /// <summary>
    /// These platform and mode switches are static fields rather than const, so they can change at
    /// run time. The const values in this class are copied into calling code when it compiles, so
    /// changing one needs those callers rebuilt.
    /// </summary>
    public static bool CompileForAmazonAppStore = true;
    public static bool CompileForKibaWebPortal = false;
    public static bool screenshotMode = false;

    public static string GoogleAnalyticsKey = "YOUR_GOOGLE_ANALYTICS_KEY";
    public static string WindowsRTAppID = "YOUR_WINDOWS_RT_APP_ID";
    public static string WindowsPhoneAppID = "YOUR_WINDOWS_PHONE_APP_ID";
	
	public static bool enableDebugButton = false;

    #region Constant Variables

    #region Gems, Coins and Upgrades

    public const int GemPack1Amount = 30;
    /// <summary>
    /// Alternative size for the first gem pack: 50 against the regular 30.
    /// </summary>
    public const int GemPack1PromoAmount = 50;
    public const int GemPack2Amount = 150;
    public const int GemPack3Amount = 450;
    public const int GemPack4Amount = 1500;

    public const int CoinPack1Amount = 4999;
    public const int CoinPack2Amount = 50000;
    public const int CoinPack3Amount = 300000;
    public const int CoinPack4Amount = 1000000;

    /// <summary>
    /// Static rather than const, so the upgrade cap can change at run time.
    /// </summary>
    public static int UpgradeMaxLevel = 7;

    #endregion

    #region Camera

    public const float CameraStartDamping = 2.0f;
    public const float CameraEndDamping = 6.0f;
    public const float CameraNormalDistance = 0.6f;
    public const float CameraChaseDistance = 1f;
    public const float CameraDistanceStartDamping = 100.0f;
    public const float CameraDistanceEndDamping = 6.0f;

    #endregion

    #region Player Movement

    public const bool CanStumble = false;
    public const float SprintSpeed = 4f;
    /// <summary>
    /// A mutable static, unlike the const movement values around it.
    /// </summary>
    public static float AnimationSpeedSlide = 0.7f;
    public const float SpeedIncrease = 0.0015f;
    /// <summary>
    /// The start speed sits between MinSpeed and MaxSpeed. Going from 0.55 to 1.15 takes 400 steps
    /// of SpeedIncrease.
    /// </summary>
    public const float SpeedStart = 0.55f;
    public const float MinSpeed = 0.4f;
    public const float MaxSpeed = 1.15f;

    public const float SensitivityLowest = 0.1f;

    #endregion

    #region Cell and Tile Manipulations

    public const float CellSpacing = 6.0f;

    public const float ScenerySpawnRate = 0.9f;

    public const float TileBaseHeightRuin = -0.1f;
    public const float TileBaseHeightBridge = 0.65f;

    #endregion

    #region Coin Behaviour

    public const float CoinHeight = 0.05f;
    public const float ChavAttackDistance = 0.75f;
    public const float PickupDistance = 0.10f;
    public const float PickupDistanceY = 0.15f;
    public const float CoinWidth = 0.24f;

    #endregion

    #region Player Control and Balance

    public const float PlayerBaseHeight = 0f;
    public const float PlayerFlyingHeight = 0.25f;

    public const float TiltRange = 0.27f;
    public const float TiltSpeed = 0.1f;
    public const float TiltSpeedIncrease = 0.1f;
    public const float MobileTiltSpeed = 0.175f;
    public const float TiltLerpSpeed = 1.5f;

    public const float PlayerJumpGravity = -22f;
    public const float PlayerJumpForce = 8f;
    public const float PlayerJumpVisualMultiplier = 0.2f;

    #endregion

    #region Distance and Cells

    /// <summary>
    /// The distance thresholds below are all multiples of this: 250 is ten tiles' worth and 1500 is
    /// sixty.
    /// </summary>
    public const int DistancePerTile = 25;
    public const int DistanceToDisplayCounter = 250;
    public const int MaxCells = 4;
    /// <summary>
    /// Thresholds rise from 250 to 1500, with junction and left-right cells sharing 1000.
    /// </summary>
    public const int DistanceUntilSlideCells = 250;
    public const int DistanceUntilCornerCells = 500;
    public const int DistanceUntilSlideJumpCells = 750;
    public const int DistanceUntilJunctionCells = 1000;
    public const int DistanceUntilLeftRightCells = 1000;
    public const int DistanceUntilDinosaurCells = 1250;
    public const int DistanceUntilHardLeftRightCells = 1500;

    public const float ChanceOfHardLeftRightCell = 0.2f;

    #endregion

    #region Animation Speeds and Behaviours

    public const float AnimationSpeedJump = 1f;
    public const float AnimationSpeedRun = 3.5f;
    public const float AnimationSpeedAttack = 1.5f;

    #endregion

    #region Powerups

    public const float PowerupChance = 0.15f;
    public const float PowerupMinSpeed = 0.4f;
    public const float PowerupSpeedAdjustRateSlow = 0.8f;
    public const float PowerupSpeedAdjustRateFast = 0.3f;
    public const float PowerupMaxSpeed = 2f;
    public const float PowerupHeight = 0.3f;

    #endregion

    #region Resurrection

    public const float ResurrectionTime = 29f;
    public const float ResurrectionTimeout = 4f;

    #endregion

    #region Obstacle and Enemy Behaviour

    /// <summary>
    /// The broken-tile pair bounds a window centred on 0.5 with 0.075 either side. The jump pair
    /// below is centred on 0.5 with 0.01 either side.
    /// </summary>
    public const float ObstacleBrokenTileMinTimer = 0.425f;
    public const float ObstacleBrokenTileMaxTimer = 0.575f;

    public const float ObstacleJumpMinTimer = 0.49f;
    public const float ObstacleJumpMaxTimer = 0.51f;
    #endregion

    #region 'Gen'

    #region CenterHeight

    public const float CoinHeightRange = 0.075f;
    public const float CoinHeightCurve = 10f;
    public const float CoinHeightOffset = 0f;
    public const float CoinHeightMultiplier = 0.3f;

    #endregion

    #region CoinCenter

    public const float CoinSinMultiplier = 3f;
    public const float CoinNumberPerSpawn = 10f;

    #endregion

    #region GenCenterForceSpawnCoins

    public const float CoinSpawnChance = 0.25f;
    /// <summary>
    /// These two chances are ints, unlike the 0 to 1 float chances around them, so they are on a
    /// different scale.
    /// </summary>
    public const int DoubleCoinChance = 15;
    public const int TripleCoinChance = 15;
    public const float CoinDualLaneChance = 0.35f;
    public const int CoinNumberPerLaneSpawn = 10;
    public const int CoinsSpawnedUntilDualLanes = 500;
    public const float CoinDiagonalChance = 0.8f;
    public const int CoinNumberPerDiagonalSpawn = 10;
    public const int CoinsSpawnedUntilDiagonal = 300;

    #endregion

    #endregion

    #region Gems

    /// <summary>
    /// Stored as a float although it holds the whole number 50, so expressions using it are
    /// evaluated in float.
    /// </summary>
    public const float GemToCoinRatio = 50;

    #endregion

    #region Death Text

    /// <summary>
    /// Built from const pieces, so it is still a compile-time constant. The joins leave double
    /// spaces after "Ouch!" and after "Migraine.".
    /// </summary>
    public const string DeathTextDuck = "Ouch! " + " Migraine." + "  Duck next time!";
    public const string DeathTextJump = "Don't forget to jump.  Boxes hurt.";
    public const string DeathTextLedge = "Watch your footing!  Use the mouse to slide to the side.";
    public const string DeathTextGap = "Swan dive with triple bone-crunch!  (don't forget to jump at the right time...)";
    public const string DeathTextCornerJump = "Wheeeeeeeee!";
    public const string DeathTextCorner = "Good job your face was there to take the brunt of the impact.";

    #endregion

    #region Optimisations and Culling

    public const float CullingDistance = 10f;
    public const int ChaserAmount = 3;
    public const bool RenderChasers = false;
    public const float ChaserTime = 7.5f;
    public const int ParticleSmokeAmount = 20;

    #endregion

    #region Chav Tile Behaviour

    public const float ChavTileChance = 0.2f;
    public const int ChavNumTilesToSpawn = 5;
    public const float ChavMaxWidth = 0.4f;

    #endregion

    #region Tutorial

    /// <summary>
    /// Mostly alternates hazards with Run cells: bashes, jumps, ducks and corners, then three left
    /// and three right ledges, ending with five Run cells. Editing the list changes the tutorial
    /// layout directly.
    /// </summary>
    public static enCellType[] TutorialCells = new[]
    {
        enCellType.Run,
        enCellType.Run,
        enCellType.ChavBash,
        enCellType.ChavBash,
        enCellType.ChavBash,
        enCellType.ChavBash,
        enCellType.Run,
        enCellType.Run,
        enCellType.JumpGap,
        enCellType.Run,
        enCellType.JumpObstacle,
        enCellType.Run,
        enCellType.DuckJump,
        enCellType.Run,
        enCellType.Run,
        enCellType.DuckObstacle,
        enCellType.Run,
        enCellType.DuckObstacle,
        enCellType.Run,
        enCellType.DuckJump,
        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
        enCellType.CornerLeft,
        enCellType.Run,
        enCellType.CornerRight,
        enCellType.Run,
        enCellType.CornerLeft,
        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
        enCellType.LedgeLeft,
        enCellType.LedgeLeft,
        enCellType.LedgeLeft,
        enCellType.Run,
        enCellType.LedgeRight,
        enCellType.LedgeRight,
        enCellType.LedgeRight,
        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
        enCellType.Run,
    };

    #endregion

    #endregion

    #region Helper Functions
    /// <summary>
    /// Returns the same value as VersionNumber, so the property and the method are interchangeable.
    /// </summary>
    public static string VersionBase()
    {
        return _BaseVersionNumber;
    }

    /// <summary>
    /// Always returns false, whatever the gem pack sizes and GemToCoinRatio above.
    /// </summary>
    public static bool UsingGems()
    {
        return false;
    }
    #endregion

}
