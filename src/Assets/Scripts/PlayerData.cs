/*
 * Keeps the player's saved progress, settings, unlocks and shop tables in static members, with
 * Unity PlayerPrefs as the store. Many properties read and write one PlayerPrefs entry directly.
 * Gems, the later skins, pets and a few flags go through the GetIntSecure/SetIntSecure or
 * GetBoolSecure/SetBoolSecure pairs instead. These store values under a key passed through
 * AVUtility.ScrambleStringFlip, and for ints they also keep a second copy that is checked on every
 * read. The selected skin is cached in a static field. The perk properties turn that cached skin
 * into bonuses, which are added to upgrade-table lookups indexed by GameData levels. Several
 * setters call PlayerPrefs.Save at once; the rest rely on SaveAll or a later save.
 */
using UnityEngine;

public class PlayerData {

    /// <summary>
    /// PlayerPrefs keys for the social properties further down; those properties read and write
    /// them as plain entries, without the scrambling used by the secure helpers.
    /// </summary>
    public const string FacebookLikeKey = "liktK";
    public const string TwitterLikeKey = "likfK";
    public const string TwitterFollowKey = "twtfolK";
    public const string TwitterTweetKey = "twttwtK";

    public const int SkinBPrice = 5000;
    public const int SkinCPrice = 7500;
    public const int SkinDPrice = 10000;
    public const int SkinEPrice = 12500;
    public const int SkinHPrice = 15000;
    public const int SkinIPrice = 17500;
    public const int SkinJPrice = 20000;

    public const int SkinBarbarianPrice = 2500;
    public const int SkinCaptainCuddlesPrice = 25000;
    public const int SkinArabPrincePrice = 30000;
    public const int SkinGingerbreadManPrice = 5000;
    /// <summary>
    /// The one price in this group named for gems rather than for a skin.
    /// </summary>
    public const int ResurrectionGemPrice = 5;
    public const int SkinCupidPrice = 75000;

    public const int SkinEasterBunnyPrice = 75000;
    public const int SkinFootballerPrice = 75000;
    public const int SkinIndiaPrice = 75000;
    public const int SkinAlienPrice = 75000;
    public const int SkinJudoGirlPrice = 75000;
    public const int SkinHotDogGuyPrice = 75000;
    public const int SkinGoKarterPrice = 75000;
    public const int SkinSkeletonPrice = 75000;
    public const int SkinCricketPrice = 100000;
    public const int SkinSlumboyPrice = 75000;

    /// <summary>
    /// Fallbacks returned by Sensitivity, Music and Sound when no entry has been saved yet.
    /// </summary>
    private const float DefaultSensitivity = 0.5f;
    private const float DefaultMusicLevel = 1f;
    private const float DefaultSoundLevel = 1f;

    /// <summary>
    /// Cache of the selected skin; -1 means not yet loaded. Each perk property reads this field
    /// directly rather than the SkinSelected property. So until SkinSelected has been read or set
    /// once, every perk sees -1 and returns its no-bonus value.
    /// </summary>
    private static int _SkinSelected = -1;
    
    /// <summary>
    /// Level-indexed price tables, 11 entries each, the same length as the effect tables below. The
    /// last four entries of each hold 0.
    /// </summary>
    public static int[] TimeSlowPrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };
    public static int[] SprintPrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };
    public static int[] InvincibilityPrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };
    public static int[] CoinMultiplierPrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };
    public static int[] MagnetPrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };
    public static int[] TripleValuePrices = new int[11] { 200, 500, 1000, 1500, 2000, 3000, 4000, 0, 0, 0, 0 };

    public static int ResurrectionPrice = 1000;
    public static int SuperResurrectionPrice = 2000;
    public static int DoubleJumpPrice = 50;
    public static int BoostPrice = 1000;
    public static int SuperBoostPrice = 2000;
    /// <summary>
    /// Evaluated once during static initialization, 50 * 50 = 2500. Static initializers run in text
    /// order, so DoubleJumpPrice must stay declared above this line or it would read as 0. Changing
    /// DoubleJumpPrice at runtime does not update this value.
    /// </summary>
    public static int PermaDoubleJumpPrice = DoubleJumpPrice * 50;
    public static int PermaBoostPrice = 5000;
    public static int PermaSuperBoostPrice = 10000;

    public static int MysteryBoxPrice = 750;
    public static int MysteryBoxMorePrice = 7000;

    /// <summary>
    /// Effect tables indexed directly by GameData upgrade levels, so valid levels are 0 to 10. A
    /// level outside that range throws IndexOutOfRangeException in the getters below.
    /// </summary>
    public static float[] TimeSlowLengths = new float[11] { 5f, 6f, 7f, 8f, 10f, 12f, 14f, 16f, 18f, 20f, 22f };
    public static int[] SprintDistances = new int[11] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 };
    public static int[] InvincibilityDistances = new int[11] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 };
    public static float[] CoinMultiplierAmounts = new float[11] { 1.02f, 1.04f, 1.06f, 1.08f, 1.1f, 1.12f, 1.14f, 1.16f, 1.18f, 1.2f, 1.22f };
    public static float[] MagnetLengths = new float[11] { 5f, 6f, 7f, 8f, 10f, 11f, 12f, 13f, 14f, 15f, 16f };
    public static int[] TripleValueDistances = new int[11] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 };

    public static int BoostDistance = 1000;
    public static int SuperBoostDistance = 2500;

    public static float SlowTime
    {
        get
        {
            // Table value plus the skin bonus. For example, TimeSlowlevel 2 with skin 6 selected
            // gives 7 + 5 = 12; with any other skin it gives 7.
            return PlayerData.TimeSlowLengths[GameData.TimeSlowlevel] + PlayerData.TimeSlowIncrease;
        }
    }

    public static int InvincibilityDistance
    {
        get
        {
            // Skin 3 adds a flat 250 on top of the table. For example, InvincibilityLevel 4 gives
            // 500 + 250 = 750.
            return PlayerData.InvincibilityDistances[GameData.InvincibilityLevel] + (PlayerData._SkinSelected == 3 ? 250 : 0);
        }
    }

    public static float MagnetTime
    {
        get
        {
            return PlayerData.MagnetLengths[GameData.MagnetLevel] + PlayerData.MagnetTimeIncrease;
        }
    }

    public static float MagnetTimeIncrease
    {
        get
        {
            // Skins 8 and 6 both add 5. For example, MagnetLevel 0 with skin 8 gives MagnetTime 5
            // + 5 = 10.
            return PlayerData._SkinSelected == 8 || PlayerData._SkinSelected == 6 ? 5 : 0;
        }
    }

    public static float TimeSlowIncrease
    {
        get
        {
            // Only skin 6 gets this, so skin 6 lengthens both the time slow and the magnet.
            return PlayerData._SkinSelected == 6 ? 5 : 0;
        }
    }

    public static float PunkPointMultiplier
    {
        get
        {
            // Returns a factor of 1 when no bonus applies, so callers can multiply by it
            // unconditionally.
            return PlayerData._SkinSelected == 9 ? 1.25f : 1f;
        }
    }

    public static float PowerupChanceIncrease
    {
        get
        {
            return PlayerData._SkinSelected == 12 ? 0.1f : 0f;
        }
    }

    public static float PunkCoinMultiplier
    {
        get
        {
            // Skins 11 and 18 give different factors (2 and 3). Any other value, including the
            // unloaded -1, gives 1.
            if (PlayerData._SkinSelected == 11)
            {
                return 2f;
            }

            if (PlayerData._SkinSelected == 18)
            {
                return 3f;
            }

            return 1f;
        }
    }

    public static float CupidCoinMultiplier
    {
        get
        {
            return PlayerData._SkinSelected == 16 ? 2f : 1f;
        }
    }

    public static float SprintChanceIncrease
    {
        get
        {
            return PlayerData._SkinSelected == 15 ? 0.3f : 0f;
        }
    }

    public static float DoubleCoinChance
    {
        get
        {
            // Returns a chance of 0.25 for skin 14 and 0 otherwise, so with other skins the
            // extra-coin roll can never succeed.
            return PlayerData._SkinSelected == 14 ? 0.25f : 0f;
        }
    }

    public static float FasterSpeed
    {
        get
        {
            // Kept separate from FasterSpeed2. Only one skin is selected at a time, so at most one
            // of the two factors is above 1.
            return PlayerData._SkinSelected == 17 ? 1.2f : 1f;
        }
    }

    public static float FasterSpeed2
    {
        get
        {
            return PlayerData._SkinSelected == 23 ? 1.4f : 1f;
        }
    }

    public static int CostumeMultiplierIncrease
    {
        get
        {
            // Additive bonus: skins 1, 2, 7 and 25 give 1, 2, 5 and 6. Every other value,
            // including -1, gives 0.
            switch (_SkinSelected)
            {
                case 1:
                    return 1;

                case 2:
                    return 2;

                case 7:
                    return 5;

                case 25:
                    return 6;

                default:
                    return 0;
            }
        }
    }

    public static void SaveAll()
    {
        // Flushes all pending PlayerPrefs writes to disk.
        PlayerPrefs.Save();
    }

    public static bool GetBoolSecure(string val)
    {
        // Reads the int stored under the scrambled key. Only 1 counts as true, so a missing entry
        // (read as 0) gives false.
        return PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val)) == 1;
    }

    public static bool GetBoolSecure(string val, bool defaultVal)
    {
        // Same as the overload above, but a missing entry yields defaultVal.
        return PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val), defaultVal ? 1 : 0) == 1;
    }

    public static void SetBoolSecure(string val, bool flag)
    {
        PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(val), flag ? 1 : 0);
    }

    public static int GetIntSecure(string val)
    {
        // The value is read from the scrambled key. It is returned only if scrambling its text
        // equals the string stored under the plain key; on any mismatch the result is 0. Both
        // entries come from SetIntSecure, so editing one of them alone fails the check.
        int checker = PlayerPrefs.GetInt(AVUtility.ScrambleStringFlip(val));
        if (AVUtility.ScrambleStringFlip(checker.ToString()) == PlayerPrefs.GetString(val))
        {
            return checker;
        }
        else
        {
            return 0;
        }

    }
    public static void SetIntSecure(string val, int num)
    {
        // Writes both halves of the pair that GetIntSecure compares. Writing only one of them
        // through raw PlayerPrefs makes later reads return 0.
        PlayerPrefs.SetInt(AVUtility.ScrambleStringFlip(val), num);
        PlayerPrefs.SetString(val, AVUtility.ScrambleStringFlip(num.ToString()));
    }

    // Social Media Check		
    public static int FacebookLiked
    {
        get
        {
            // Reads 0 when never set.
            return PlayerPrefs.GetInt(PlayerData.FacebookLikeKey, 0);
        }
        set { PlayerPrefs.SetInt(PlayerData.FacebookLikeKey, value); }
    }

    public static int TwitterLiked
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerData.TwitterLikeKey, 0);
        }
        set { PlayerPrefs.SetInt(PlayerData.TwitterLikeKey, value); }
    }

    public static int TwitterFollowed
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerData.TwitterFollowKey, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PlayerData.TwitterFollowKey, value);
        }
    }

    public static string TwitterTweetTime
    {
        get
        {
            // Read as an empty string when no tweet time was stored; interpreting the text is left
            // to callers.
            return PlayerPrefs.GetString(PlayerData.TwitterTweetKey, string.Empty);
        }
        set
        {
            PlayerPrefs.SetString(PlayerData.TwitterTweetKey, value);
        }
    }


    public static int NumTimesPlayed
    {
        get { return PlayerPrefs.GetInt("TimesPlayed", 0); }
        // Unlike most setters here, this one saves to disk immediately.
        set { PlayerPrefs.SetInt("TimesPlayed", value); PlayerPrefs.Save(); }
    }

    public static string NumTimesPlayedBracketed
    {
        // Passes the run count and 100 to AVUtility.RoundToNumber and returns the result as text.
        // XmasDaysData.PurchaseMade uses it as an analytics parameter.
        get { return AVUtility.RoundToNumber(NumTimesPlayed, 100).ToString(); }
    }

    public static int AskedToRate
    {
        get { return PlayerPrefs.GetInt("Rated", 0); }
        set { PlayerPrefs.SetInt("Rated", value); }
    }

    public static float Sensitivity
    {
        set
        {
            PlayerPrefs.SetFloat("Sensitivity", value);
        }
        get
        {
            return PlayerPrefs.GetFloat("Sensitivity", DefaultSensitivity);
        }
    }

    public static float Music
    {
        set { PlayerPrefs.SetFloat("Music", value); }
        get { return PlayerPrefs.GetFloat("Music", DefaultMusicLevel); }
    }

    public static float Sound
    {
        set { PlayerPrefs.SetFloat("Sound", value); }
        get { return PlayerPrefs.GetFloat("Sound", DefaultSoundLevel); }
    }

    public static int Tutorial
    {
        set { PlayerPrefs.SetInt("Tutorial", value); }
        // PlayerPrefs.GetInt with no default returns 0 for a missing key. This holds for every
        // plain int property below.
        get { return PlayerPrefs.GetInt("Tutorial"); }
    }

    public static int Coins
    {
        set { PlayerPrefs.SetInt("Coins", value); }
        // A plain entry, unlike Gems, which goes through the checked secure pair.
        get { return PlayerPrefs.GetInt("Coins"); }
    }

    public static int Gems
    {
        set
        {
            // Goes through the secure pair, so a Gems value edited outside SetIntSecure reads back
            // as 0.
            SetIntSecure("GemValue", value);
        }
        get
        {
            return GetIntSecure("GemValue");
        }
    }

    public static int FurthestDistance
    {
        set { PlayerPrefs.SetInt("FurthestDistance", value); }
        get { return PlayerPrefs.GetInt("FurthestDistance"); }
    }

    public static int MostCoins
    {
        set { PlayerPrefs.SetInt("MostCoins", value); }
        get { return PlayerPrefs.GetInt("MostCoins"); }
    }

    public static int TotalDistance
    {
        set { PlayerPrefs.SetInt("TotalDistance", value); }
        get { return PlayerPrefs.GetInt("TotalDistance"); }
    }

    public static float BestScore
    {
        // The float is truncated to an int on save, so 99.9 is stored as 99. The getter returns
        // that whole number as a float.
        set { PlayerPrefs.SetInt("BestScore", (int)value); }
        get { return PlayerPrefs.GetInt("BestScore"); }
    }

    public static int TotalCoins
    {
        set { PlayerPrefs.SetInt("TotalCoins", value); }
        get { return PlayerPrefs.GetInt("TotalCoins"); }
    }

    public static int TimeSlow
    {
        set { PlayerPrefs.SetInt("TimeSlow", value); }
        get { return PlayerPrefs.GetInt("TimeSlow"); }
    }

    public static int Sprint
    {
        set { PlayerPrefs.SetInt("Sprint", value); }
        get { return PlayerPrefs.GetInt("Sprint"); }
    }

    public static int Invincibility
    {
        set { PlayerPrefs.SetInt("Invincibility", value); }
        get { return PlayerPrefs.GetInt("Invincibility"); }
    }

    public static int CoinMultiplier
    {
        set { PlayerPrefs.SetInt("CoinMultiplier", value); }
        get { return PlayerPrefs.GetInt("CoinMultiplier"); }
    }

    public static int Magnet
    {
        set { PlayerPrefs.SetInt("Magnet", value); }
        get { return PlayerPrefs.GetInt("Magnet"); }
    }

    public static int TripleValue
    {
        set { PlayerPrefs.SetInt("TripleValue", value); }
        get { return PlayerPrefs.GetInt("TripleValue"); }
    }

    public static int DoubleJump
    {
        set { PlayerPrefs.SetInt("DoubleJump", value); }
        get { return PlayerPrefs.GetInt("DoubleJump"); }
    }

    public static int Resurrection
    {
        set { PlayerPrefs.SetInt("Resurrection", value); }
        get { return PlayerPrefs.GetInt("Resurrection"); }
    }

    public static int SuperResurrection
    {
        set { PlayerPrefs.SetInt("SuperResurrection", value); }
        get { return PlayerPrefs.GetInt("SuperResurrection"); }
    }

    public static int Boost
    {
        set { PlayerPrefs.SetInt("Boost", value); }
        get { return PlayerPrefs.GetInt("Boost"); }
    }

    public static int SuperBoost
    {
        set { PlayerPrefs.SetInt("SuperBoost", value); }
        get { return PlayerPrefs.GetInt("SuperBoost"); }
    }

    public static int PermaDoubleJump
    {
        set { PlayerPrefs.SetInt("PermaDoubleJump", value); }
        get { return PlayerPrefs.GetInt("PermaDoubleJump"); }
    }

    public static int PermaBoost
    {
        set { PlayerPrefs.SetInt("PermaBoost", value); }
        get { return PlayerPrefs.GetInt("PermaBoost"); }
    }

    public static int PermaSuperBoost
    {
        set { PlayerPrefs.SetInt("PermaSuperBoost", value); }
        get { return PlayerPrefs.GetInt("PermaSuperBoost"); }
    }

    public static int PermaResurrection
    {
        set { PlayerPrefs.SetInt("PermaResurrection", value); }
        get { return PlayerPrefs.GetInt("PermaResurrection"); }
    }

    public static int SkinSelected
    {
        set
        {
            // Updates the cache along with PlayerPrefs, so the perk properties change as soon as a
            // new skin is set.
            PlayerPrefs.SetInt("SkinSelected", value);
            _SkinSelected = value;
        }
        get
        {
            // Loads the cache lazily on first read. A missing entry loads as 0, not -1, so this
            // reload happens once.
            if (_SkinSelected == -1)
            {
                _SkinSelected = PlayerPrefs.GetInt("SkinSelected");
            }

            return _SkinSelected;
        }
    }

    public static int SkinAUnlocked
    {
        set { PlayerPrefs.SetInt("SkinAUnlocked", value); }
        // The skin unlocks from A through Ninja are plain entries; the ones after them use the
        // secure pair.
        get { return PlayerPrefs.GetInt("SkinAUnlocked"); }
    }

    public static int SkinBUnlocked
    {
        set { PlayerPrefs.SetInt("SkinBUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinBUnlocked"); }
    }

    public static int SkinCUnlocked
    {
        set { PlayerPrefs.SetInt("SkinCUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinCUnlocked"); }
    }

    public static int SkinDUnlocked
    {
        set { PlayerPrefs.SetInt("SkinDUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinDUnlocked"); }
    }

    public static int SkinEUnlocked
    {
        set { PlayerPrefs.SetInt("SkinEUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinEUnlocked"); }
    }

    public static int SkinFUnlocked
    {
        set { PlayerPrefs.SetInt("SkinFUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinFUnlocked"); }
    }

    public static int SkinGUnlocked
    {
        set { PlayerPrefs.SetInt("SkinGUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinGUnlocked"); }
    }

    public static int SkinHUnlocked
    {
        set { PlayerPrefs.SetInt("SkinHUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinHUnlocked"); }
    }

    public static int SkinGirlUnlocked
    {
        set { PlayerPrefs.SetInt("SkinGirlUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinGirlUnlocked"); }
    }

    public static int SkinNinjaUnlocked
    {
        set { PlayerPrefs.SetInt("SkinNinjaUnlocked", value); }
        get { return PlayerPrefs.GetInt("SkinNinjaUnlocked"); }
    }

    public static int SkinBarbarianUnlocked
    {
        // From this skin on, unlocks go through SetIntSecure/GetIntSecure, so a raw edit of one
        // stored entry reads back as 0.
        set { SetIntSecure("SkinBarbarianUnlocked", value); }
        get { return GetIntSecure("SkinBarbarianUnlocked"); }
    }

    public static int SkinCaptainCuddlesUnlocked
    {
        set { SetIntSecure("SkinCaptainCuddlesUnlocked", value); }
        get { return GetIntSecure("SkinCaptainCuddlesUnlocked"); }
    }

    public static int SkinArabPrinceUnlocked
    {
        set { SetIntSecure("SkinArabPrinceUnlocked", value); }
        get { return GetIntSecure("SkinArabPrinceUnlocked"); }
    }

    public static int SkinSnowmanUnlocked
    {
        set { SetIntSecure("SkinSnowmanUnlocked", value); }
        get { return GetIntSecure("SkinSnowmanUnlocked"); }
    }

    public static int SkinGingerbreadManUnlocked
    {
        set { SetIntSecure("SkinGingerbreadManUnlocked", value); }
        get { return GetIntSecure("SkinGingerbreadManUnlocked"); }
    }

    public static int SkinCupidUnlocked
    {
        set { SetIntSecure("SkinCupidUnlocked", value); }
        get { return GetIntSecure("SkinCupidUnlocked"); }
    }

    public static int SkinEasterBunnyUnlocked
    {
        set { SetIntSecure("SkinEasterBunnyUnlocked", value); }
        get { return GetIntSecure("SkinEasterBunnyUnlocked"); }
    }

    public static int SkinFootballerUnlocked
    {
        set { SetIntSecure("SkinFootballerUnlocked", value); }
        get { return GetIntSecure("SkinFootballerUnlocked"); }
    }

    public static int SkinIndiaUnlocked
    {
        set { SetIntSecure("SkinIndiaUnlocked", value); }
        get { return GetIntSecure("SkinIndiaUnlocked"); }
    }

    public static int SkinAlienUnlocked
    {
        set { SetIntSecure("SkinAlienUnlocked", value); }
        get { return GetIntSecure("SkinAlienUnlocked"); }
    }

    public static int SkinJudoUnlocked
    {
        set { SetIntSecure("SkinJudoUnlocked", value); }
        get { return GetIntSecure("SkinJudoUnlocked"); }
    }

    public static int SkinHotDogUnlocked
    {
        set { SetIntSecure("SkinHotDogUnlocked", value); }
        get { return GetIntSecure("SkinHotDogUnlocked"); }
    }

    public static int SkinGoKarterUnlocked
    {
        set { SetIntSecure("SkinGoKarterUnlocked", value); }
        get { return GetIntSecure("SkinGoKarterUnlocked"); }
    }

    public static int SkinSkeletonUnlocked
    {
        set { SetIntSecure("SkinSkeletonUnlocked", value); }
        get { return GetIntSecure("SkinSkeletonUnlocked"); }
    }

    public static int SkinCricketUnlocked
    {
        set { SetIntSecure("SkinCricketUnlocked", value); }
        get { return GetIntSecure("SkinCricketUnlocked"); }
    }

    public static int SkinSlumboyUnlocked
    {
        set { SetIntSecure("SkinSlumboyUnlocked", value); }
        get { return GetIntSecure("SkinSlumboyUnlocked"); }
    }

    public static int GetCharacterTokenUnlocked(string characterNameToken)
    {
        // Uses the caller's string as the PlayerPrefs key as-is, with no scrambling; a missing key
        // reads 0.
        return PlayerPrefs.GetInt(characterNameToken);
    }

    public static void SetCharacterTokenUnlocked(string characterNameToken, int characterToken)
    {
        PlayerPrefs.SetInt(characterNameToken, characterToken);
    }

    public static bool PetSiameseCatUnlocked
    {
        set
        {
            // Every pet and pack setter below follows the same pattern: log, write through the
            // secure helper, then save at once instead of waiting for SaveAll.
            AVDebug.Log("Accessed");
            SetBoolSecure("PetSiameseCatUnlocked", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("PetSiameseCatUnlocked");
        }
    }

    public static int PetSiameseCatDistance
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("PetSiameseCatDistance", value);
            PlayerPrefs.Save();
        }
        get
        {
            // Returns 0 when the stored pair does not match or was never written.
            return GetIntSecure("PetSiameseCatDistance");
        }
    }

    public static bool PetChihuahuaDogUnlocked
    {
        set
        {
            AVDebug.Log("Accessed");
            SetBoolSecure("PetChihuahuaDogUnlocked", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("PetChihuahuaDogUnlocked");
        }
    }

    public static int PetChihuahuaDogDistance
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("PetChihuahuaDogDistance", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetIntSecure("PetChihuahuaDogDistance");
        }
    }

    public static bool PetClaudeTheCrabUnlocked
    {
        set
        {
            AVDebug.Log("Accessed");
            SetBoolSecure("PetClaudeTheCrabUnlocked", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("PetClaudeTheCrabUnlocked");
        }
    }

    public static int PetClaudeTheCrabDistance
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("PetClaudeTheCrabDistance", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetIntSecure("PetClaudeTheCrabDistance");
        }
    }

    public static bool PetToySoldierUnlocked
    {
        set
        {
            AVDebug.Log("Accessed");
            SetBoolSecure("PetToySoldierUnlocked", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("PetToySoldierUnlocked");
        }
    }

    public static int PetToySoldierDistance
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("PetToySoldierDistance", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetIntSecure("PetToySoldierDistance");
        }
    }

    public static bool PetAngryGrandadUnlocked
    {
        set
        {
            AVDebug.Log("Accessed");
            SetBoolSecure("PetAngryGrandadUnlocked", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("PetAngryGrandadUnlocked");
        }
    }

    public static int PetAngryGrandadDistance
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("PetAngryGrandadDistance", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetIntSecure("PetAngryGrandadDistance");
        }
    }

    public static int CoinSkinPack
    {
        set
        {
            AVDebug.Log("Accessed");
            SetIntSecure("CoinSkinPack", value);
            PlayerPrefs.Save();
        }
        get
        {
            // Same secure int pattern as the pet distances.
            return GetIntSecure("CoinSkinPack");
        }
    }

    public static bool ShowingNewMissionTag
    {
        set
        {
            SetBoolSecure("ShowingNewMissionTag", value);
            PlayerPrefs.Save();
        }
        get
        {
            // Defaults to true, so the tag shows until it has been explicitly set to false.
            return GetBoolSecure("ShowingNewMissionTag", true);
        }
    }

    public static bool ShowingNewDailyMissionTag
    {
        set
        {
            SetBoolSecure("ShowingNewDailyMissionTag", value);
            PlayerPrefs.Save();
        }
        get
        {
            return GetBoolSecure("ShowingNewDailyMissionTag", true);
        }
    }

    public static void NewYearUpdate()
    {
        // A one-time step: the flag is set before the skin check, so later calls do nothing. The
        // flag reaches disk with the next PlayerPrefs save.
        if (PlayerPrefs.GetInt("AwardedNewYear", 0) == 0)
        {
            PlayerPrefs.SetInt("AwardedNewYear", 1);
            // Switches to skin 0 through the SkinSelected setter, so both PlayerPrefs and the
            // cached skin change.
            if (SkinSelected == 10) //New Year
                SkinSelected = 0;
        }
    }

    public static void SaveMeUpdate()
    {
        // Runs the one-time New Year step on each call.
        NewYearUpdate();

        if (GameConstants.UsingGems() && PlayerPrefs.GetInt("AwardedSaveMe", 0) == 0)
        {
        }
    }

}
