/*
 * Holds the game's fixed list of achievements as static state, tracks each entry's progress and
 * saves it to PlayerPrefs under keys built from the entry's array index. LoadAchievements must run
 * before progress changes count as new. Until it finishes, setting Progress neither marks an entry
 * dirty nor shows the unlock notification. CheckAchievements derives the powerup and costume
 * achievements from PlayerData. The array is public, so other entries' Progress can be set from
 * outside. Completion always means Progress at or above Goal, the test used by the setter,
 * CompletedAchievements and SendAchievementsToFacebook.
 */
using System;
using UnityEngine;

public class AchievementData
{
	public AchievementData()
	{
		
	}
	
	/// <summary>
	/// Prefix of every PlayerPrefs progress key, with the entry's array index appended. Changing
	/// this string orphans all saved progress.
	/// </summary>
	private const string m_AchievementPrefix = "0xB16B00B5";
	
    private const string m_GameCenterPrefix = "com.torriro.angrygranrun.ach.";
    /// <summary>
    /// Joined to each entry's own suffix to form its GameCircleID.
    /// </summary>
    private const string m_GameCirclePrefix = "agr_achievement_";
	
	/// <summary>
	/// Loop state shared by LoadAchievements and SaveAchievements. Each of them resets it before
	/// looping, so its value between calls means nothing.
	/// </summary>
	private static int m_Iterator;
	private static int m_AchievementCount;
	
	/// <summary>
	/// True only while LoadAchievements runs. AwardAchievement checks it so that restoring saved
	/// progress raises no unlock notification.
	/// </summary>
	private static bool loading = false;
    /// <summary>
    /// Set when the first load finishes and never cleared. Before then, Progress changes set no
    /// IsDirty flag and award nothing visible.
    /// </summary>
    private static bool m_HasLoaded = false;
	
    //Redefine this when an achievement changes
    public static Achievement[] Achievements = new Achievement[]
    {
        new Achievement()
        {
            // Saved progress is keyed by array position, and CheckAchievements writes to fixed
            // positions 14, 25, 26, 29 and 30. Inserting, removing or reordering entries therefore
            // shifts both; add new entries at the end. Entries without a Goal use the default of
            // 1, so setting Progress to 1 completes them.
            Title = "Baby Steps",
            Description = "Ran 500 Meters",
            Points = 10,
            GCID = "babysteps",
            GameCircleID = m_GameCirclePrefix + "baby_steps",
            GooglePlayID = "CgkI3q2u3swBEAIQAA"
        },
        new Achievement()
        {
            Title = "Easy Winnings",
            Description = "Collected 100 Coins",
            Points = 10,
            GCID = "easywinnings",
            GameCircleID = m_GameCirclePrefix + "easy_winnings",
            GooglePlayID = "CgkI3q2u3swBEAIQAQ"
        },
        new Achievement()
        {
            Title = "Low Scorer",
            Description = "Scored 25,000 points",
            Points = 10,
            GCID = "lowscorer",
            GameCircleID = m_GameCirclePrefix + "low_scorer",
            GooglePlayID = "CgkI3q2u3swBEAIQAg"
        },
        new Achievement()
        {
            Title = "The Kilometer",
            Description = "Ran 1,000 Meters",
            Points = 10,
            GCID = "thekilometer",
            GameCircleID = m_GameCirclePrefix + "the_kilometer",
            GooglePlayID = "CgkI3q2u3swBEAIQAw"
        },
        new Achievement()
        {
            Title = "Not Interested",
            Description = "500m collecting no coins",
            Points = 10,
            GCID = "notinterested",
            GameCircleID = m_GameCirclePrefix + "not_interested",
            GooglePlayID = "CgkI3q2u3swBEAIQBA"
        },
        new Achievement()
        {
            Title = "Low-Paid Wage",
            Description = "Collected 250 coins",
            Points = 10,
            GCID = "lowpaidwage",
            GameCircleID = m_GameCirclePrefix + "low_paid_wage",
            GooglePlayID = "CgkI3q2u3swBEAIQBQ"
        },
        new Achievement()
        {
            Title = "Competitor",
            Description = "Scored 50,000 points",
            Points = 10,
            GCID = "competitor",
            GameCircleID = m_GameCirclePrefix + "competitor",
            GooglePlayID = "CgkI3q2u3swBEAIQBg"
        },
        new Achievement()
        {
            Title = "Coin Grinder",
            Description = "Filled the score multiplier 4x",
            Points = 10,
            GCID = "coingrinder",
            GameCircleID = m_GameCirclePrefix + "coin_grinder",
            GooglePlayID = "CgkI3q2u3swBEAIQBw"
        },
        new Achievement()
        {
            Title = "Endurance Run",
            Description = "Ran 2,500 Meters",
            Points = 10,
            GCID = "endurancerun",
            GameCircleID = m_GameCirclePrefix + "endurance_run",
            GooglePlayID = "CgkI3q2u3swBEAIQCA"
        },
        new Achievement()
        {
            Title = "Pay Rise",
            Description = "Collected 500 coins",
            Points = 10,
            GCID = "payrise",
            GameCircleID = m_GameCirclePrefix + "pay_rise",
            GooglePlayID = "CgkI3q2u3swBEAIQCQ"
        },
        new Achievement()
        {
            Title = "Bad Luck Brian",
            Description = "Fail to reach 750m 50 times.",
            Points = 10,
            GCID = "badluckbrian",
            Goal = 50,
            GameCircleID = m_GameCirclePrefix + "bad_luck_brian",
            GooglePlayID = "CgkI3q2u3swBEAIQCg"
        },
        new Achievement()
        {
            Title = "Good Guy Greg",
            Description = "Miss every enemy for 2,000m",
            Points = 10,
            GCID = "goodguygreg",
            GameCircleID = m_GameCirclePrefix + "good_guy_greg",
            GooglePlayID = "CgkI3q2u3swBEAIQCw"
        },
        new Achievement()
        {
            Title = "Scumbag Steve",
            Description = "Hit every enemy for 2,000m",
            Points = 10,
            GCID = "scumbagsteve",
            GameCircleID = m_GameCirclePrefix + "scumbag_steve",
            GooglePlayID = "CgkI3q2u3swBEAIQDA"
        },
        new Achievement()
        {
            Title = "Resurrection",
            Description = "Resurrected after dying",
            Points = 10,
            GCID = "resurrection",
            GameCircleID = m_GameCirclePrefix + "resurrection",
            GooglePlayID = "CgkI3q2u3swBEAIQDQ"
        },
        new Achievement()
        {
            Title = "Early Upgrades",
            Description = "All level 1 powerups",
            Points = 10,
            GCID = "earlyupgrades",
            GameCircleID = m_GameCirclePrefix + "early_upgrades",
            GooglePlayID = "CgkI3q2u3swBEAIQDg"
        },
        new Achievement()
        {
            Title = "Qualifying Score",
            Description = "Scored 100,000 points",
            Points = 20,
            GCID = "qualifyingscore",
            GameCircleID = m_GameCirclePrefix + "qualifying_score",
            GooglePlayID = "CgkI3q2u3swBEAIQDw"
        },
        new Achievement()
        {
            Title = "Yearly Bonus",
            Description = "Collected 750 coins",
            Points = 20,
            GCID = "yearlybonus",
            GameCircleID = m_GameCirclePrefix + "yearly_bonus",
            GooglePlayID = "CgkI3q2u3swBEAIQEA"
        },
        new Achievement()
        {
            Title = "Flying Start",
            Description = "Used a boost",
            Points = 20,
            GCID = "flyingstart",
            GameCircleID = m_GameCirclePrefix + "flying_start",
            GooglePlayID = "CgkI3q2u3swBEAIQEQ"
        },
        new Achievement()
        {
            Title = "Dodger",
            Description = "1,000m collecting no coins",
            Points = 20,
            GCID = "dodger",
            GameCircleID = m_GameCirclePrefix + "dodger",
            GooglePlayID = "CgkI3q2u3swBEAIQEg"
        },
        new Achievement()
        {
            Title = "High Five",
            Description = "Collect first 500 coins in a row",
            Points = 20,
            GCID = "highfive",
            GameCircleID = m_GameCirclePrefix + "high_five",
            GooglePlayID = "CgkI3q2u3swBEAIQEw"
        },
        new Achievement()
        {
            Title = "5K Runs You",
            Description = "Ran 5,000 meters",
            Points = 20,
            GCID = "5krunsyou",
            GameCircleID = m_GameCirclePrefix + "5k_runs_you",
            GooglePlayID = "CgkI3q2u3swBEAIQFA"
        },
        new Achievement()
        {
            Title = "Quarter Way There",
            Description = "Scored 250,000 points",
            Points = 30,
            GCID = "quarterwaythere",
            GameCircleID = m_GameCirclePrefix + "quarter_way_there",
            GooglePlayID = "CgkI3q2u3swBEAIQFQ"
        },
        new Achievement()
        {
            Title = "Too Young To Die",
            Description = "Resurrected twice in one run",
            Points = 30,
            GCID = "tooyoungtodie",
            GameCircleID = m_GameCirclePrefix + "too_young_to_die",
            GooglePlayID = "CgkI3q2u3swBEAIQFg"
        },
        new Achievement()
        {
            Title = "Banker's Wage",
            Description = "Collected 1,000 coins",
            Points = 30,
            GCID = "bankerswage",
            GameCircleID = m_GameCirclePrefix + "bankers_wage",
            GooglePlayID = "CgkI3q2u3swBEAIQFw"
        },
        new Achievement()
        {
            Title = "Half Way There",
            Description = "Scored 500,000 points",
            Points = 30,
            GCID = "halfwaythere",
            GameCircleID = m_GameCirclePrefix + "half_way_there",
            GooglePlayID = "CgkI3q2u3swBEAIQGA"
        },
        new Achievement()
        {
            Title = "Wonder Gran",
            Description = "All level 5 powerups",
            Points = 30,
            GCID = "wondergran",
            GameCircleID = m_GameCirclePrefix + "wonder_gran",
            GooglePlayID = "CgkI3q2u3swBEAIQGQ"
        },
        new Achievement()
        {
            Title = "Hen Party",
            Description = "Unlock one costume",
            Points = 30,
            GCID = "henparty",
            GameCircleID = m_GameCirclePrefix + "hen_party",
            GooglePlayID = "CgkI3q2u3swBEAIQGg"
        },
        new Achievement()
        {
            Title = "One Mil Mark",
            Description = "Scored 1,000,000 points",
            Points = 40,
            GCID = "onemilmark",
            GameCircleID = m_GameCirclePrefix + "one_mil_mark",
            GooglePlayID = "CgkI3q2u3swBEAIQGw"
        },
        new Achievement()
        {
            Title = "High Roller",
            Description = "Collected 2,500 coins",
            Points = 40,
            GCID = "highroller",
            GameCircleID = m_GameCirclePrefix + "high_roller",
            GooglePlayID = "CgkI3q2u3swBEAIQHA"
        },
        new Achievement()
        {
            Title = "Fancy Dress",
            Description = "Unlock two costumes",
            Points = 40,
            GCID = "fancydress",
            GameCircleID = m_GameCirclePrefix + "fancy_dress",
            GooglePlayID = "CgkI3q2u3swBEAIQHQ"
        },
        new Achievement()
        {
            Title = "Party Goer",
            Description = "Unlock four costumes",
            Points = 50,
            GCID = "partygoer",
            GameCircleID = m_GameCirclePrefix + "party_goer",
            GooglePlayID = "CgkI3q2u3swBEAIQHg"
        },
        new Achievement()
        {
            Title = "Mega Runner",
            Description = "Run 10,000 meters",
            Points = 50,
            GCID = "megarunner",
            GameCircleID = m_GameCirclePrefix + "mega_runner",
            GooglePlayID = "CgkI3q2u3swBEAIQHw"
        },
        new Achievement()
        {
            Title = "Lotto Winner",
            Description = "Collect 5,000 coins",
            Points = 50,
            GCID = "lottowinner",
            GameCircleID = m_GameCirclePrefix + "lotto_winner",
            GooglePlayID = "CgkI3q2u3swBEAIQIA"
        },
        new Achievement()
        {
            Title = "Getting Ridiculous",
            Description = "Score 2,500,000 points",
            Points = 50,
            GCID = "gettingridiculous",
            GameCircleID = m_GameCirclePrefix + "getting_ridiculous",
            GooglePlayID = "CgkI3q2u3swBEAIQIQ"
        },
        new Achievement()
        {
            Title = "Ridiculous",
            Description = "Score 5,000,000 points",
            Points = 50,
            GCID = "ridiculous",
            GameCircleID = m_GameCirclePrefix + "ridiculous",
            GooglePlayID = "CgkI3q2u3swBEAIQIg"
        },
        new Achievement()
        {
            Title = "AAAAND It's Gone",
            Description = "1m points without powerups",
            Points = 50,
            GCID = "aaaanditsgone",
            GameCircleID = m_GameCirclePrefix + "and_its_gone",
            GooglePlayID = "CgkI3q2u3swBEAIQIw"
        },
        new Achievement()
        {
            Title = "Beat That Chuck Norris!",
            Description = "Score 10,000,000 points",
            Points = 100,
            GCID = "beatthatchucknorris",
            GameCircleID = m_GameCirclePrefix + "beat_that_chuck_norris",
            GooglePlayID = "achievementBeatThatChuckNorris"
        },
    };
	
	//AwardAchievement is only called when an achievement is unlocked.
	private static void AwardAchievement (Achievement achievement)
	{
		// Both flags must allow it. Before the first load and during any reload, completion is
		// still recorded in Progress, but no notification or analytics event is sent.
		if (m_HasLoaded && !loading)
		{
	        NMenuManager.Manager.SendNotification("Achievement Unlocked", achievement.Title, "achievement-icon2");
			Flurry.TrackEvent("AchievementEarned",achievement.Title, "Title");
		}
	}
	
    /// <summary>
    /// Recomputes achievements that follow from saved PlayerData rather than from a run. The
    /// Progress setter ignores writes once Goal is met, so repeated calls award each unlock only
    /// once.
    /// </summary>
    public static void CheckAchievements()
    {
		//Top player achievements
        int levelLimit = PlayerData.TimeSlow;
        // levelLimit ends as the lowest of the six powerup levels, so it passes a threshold only
        // when all six do. For example, levels 5,5,3,5,5,5 give 3: enough for Early Upgrades but
        // not for Wonder Gran.
        levelLimit = Mathf.Min(levelLimit, PlayerData.Sprint);
        levelLimit = Mathf.Min(levelLimit, PlayerData.Invincibility);
        levelLimit = Mathf.Min(levelLimit, PlayerData.CoinMultiplier);
        levelLimit = Mathf.Min(levelLimit, PlayerData.Magnet);
        levelLimit = Mathf.Min(levelLimit, PlayerData.TripleValue);
			
		if(levelLimit > 0) //early upgrades
		{
			Achievements[14].Progress = 1;
			// Above 4 means every powerup is at level 5 or higher. This test is nested because it
			// can only hold when the outer one does.
			if(levelLimit > 4) //Wonder Gran
			{
				Achievements[25].Progress = 1;
			}
		}
		
		
		//Costumes achievements
		int costumeUnlocks = 0;
		// Each of the ten skin flags adds one to the total when it is above zero; the thresholds
		// below use that total.
		if(PlayerData.SkinBUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinCUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinDUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinEUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinFUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinGUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinHUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinNinjaUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinGirlUnlocked > 0)
		{
			costumeUnlocks++;
		}
		if(PlayerData.SkinBarbarianUnlocked > 0)
		{
			costumeUnlocks++;
		}
		// The thresholds are cumulative. With three costumes, Hen Party (26) and Fancy Dress (29)
		// are set, but Party Goer (30) needs more than 3.
		if(costumeUnlocks > 0)
		{
			Achievements[26].Progress = 1;
		}
		if(costumeUnlocks > 1)
		{
			Achievements[29].Progress = 1;
		}
		if(costumeUnlocks > 3)
		{
			Achievements[30].Progress = 1;
		}

    }

    /// <summary>
    /// Does nothing unless logged in. Otherwise it queues every achievement with Progress at or
    /// above Goal and then sends the batch, even when none qualify.
    /// </summary>
    public static void SendAchievementsToFacebook()
    {
        if (Facebook.IsLoggedIn())
        {
            foreach (var achievement in Achievements)
            {
                if (achievement.Progress >= achievement.Goal)
                {
                    Facebook.Achievements.AddAchievementToBatch(achievement);
                }
            }

            Facebook.Achievements.SendAchievementBatch();
        }
    }

    public static void SendAchievementsToGameCenter()
    {
    }
	
	//Loads achievement data from Player Prefs
	public static void LoadAchievements()
	{
		// The flag stays true through the loop so that restored values do not notify. m_HasLoaded
		// is set only afterwards, so on the first load IsDirty is not raised either.
		loading = true;
		m_AchievementCount = Achievements.Length;
		m_Iterator = 0;
		while(m_Iterator < m_AchievementCount)
		{
			// The key is the prefix followed by the decimal index; for example, index 14 appends
			// "14". SaveAchievements builds keys the same way.
			string key = m_AchievementPrefix + m_Iterator;
			
			// Entries with no saved key keep their current Progress.
			if(PlayerPrefs.HasKey(key))
			{
				// Goes through the Progress setter. A saved value is therefore ignored for an
				// entry already complete in memory, and reaching Goal here calls AwardAchievement,
				// which stays silent while loading.
				Achievements[m_Iterator].Progress = PlayerPrefs.GetInt(key);
				// The entry now matches storage, so it is marked clean; on a reload the setter has
				// just marked it dirty.
				Achievements[m_Iterator].IsDirty = false;
			}
			
			m_Iterator++;
		}
		loading = false;
		m_HasLoaded = true;
	}
	//Saves them
	public static void SaveAchievements()
	{
		// Writes every entry regardless of IsDirty, using the same index-based keys as
		// LoadAchievements, and leaves IsDirty unchanged.
		m_AchievementCount = Achievements.Length;
		m_Iterator = 0;
		while(m_Iterator < m_AchievementCount)
		{
			PlayerPrefs.SetInt(m_AchievementPrefix + m_Iterator, Achievements[m_Iterator].Progress);
			m_Iterator++;
		}
	}
	
	//Counts the achievements that have reached their goal
	public static int CompletedAchievements()
	{
		int acheivementsFinished = 0;
		
		foreach(Achievement achievement in Achievements)
		{
			// Same at-or-above test as the setter's award check, so Bad Luck Brian counts only at
			// 50 and the other entries at their default goal of 1.
			if(achievement.Progress >= achievement.Goal)
			{
				acheivementsFinished++;
			}
		}
		
		return acheivementsFinished;
	}

    /// <summary>
    /// Only stores the value 1 under this flag key and flushes PlayerPrefs at once with Save.
    /// </summary>
    private static void ReportAllCompletedAchievements()
    {
        PlayerPrefs.SetInt("avgoogleplayachievementsrecovered", 1);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// One achievement's text, platform IDs and progress. It counts as complete when Progress is at
    /// or above Goal.
    /// </summary>
    public class Achievement
    {
        public string Title;
        public string Description;
		
		/// <summary>
		/// Backing value for Progress. Once it reaches Goal, the setter stops changing it.
		/// </summary>
		private int _Progress;
		/// <summary>
		/// Raised by the setter for changes made after the first load. LoadAchievements clears it
		/// for entries restored from storage.
		/// </summary>
		public bool IsDirty;
		
		public int Progress
		{
			get
			{
				return _Progress;
			}
			set
			{
				// Writes are accepted only while still short of Goal, so a finished achievement
				// can't be lowered or awarded twice. For example, with Goal 50, setting 49 and
				// then 60 awards once, and a later 10 is ignored.
				if(_Progress < Goal)
				{
					if(AchievementData.m_HasLoaded)
						IsDirty = true;
					_Progress = value;
					// The check uses the new value, so a single jump from 0 past Goal unlocks at
					// once.
					if (_Progress >= Goal)
					{
						AchievementData.AwardAchievement(this);
					}
				}
			}
		}
        public int Points;
        /// <summary>
        /// The default of 1 makes most entries one-shot; only entries that set Goal themselves need
        /// more steps.
        /// </summary>
        public int Goal = 1;
        public string GCID = string.Empty;
        public string GameCircleID = string.Empty;
        public string GooglePlayID = string.Empty;

        public string GetFilename()
        {
            // Lowercases the title, turns spaces into underscores and removes apostrophes and
            // exclamation marks. "Banker's Wage" gives "bankers_wage", and "Beat That Chuck
            // Norris!" gives "beat_that_chuck_norris". Other punctuation stays, so "Low-Paid Wage"
            // gives "low-paid_wage".
            return Title.ToLower().Replace(" ", "_").Replace("'", string.Empty).Replace("!", string.Empty);
        }
    }
}
