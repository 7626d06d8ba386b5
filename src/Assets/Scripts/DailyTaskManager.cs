/*
 * Runs a daily word task: a random word is chosen, its letters spawn one at a time as pickups on
 * track cells, and collecting the last letter pays a coin reward that grows with the streak day
 * and advances CurrentDay. The word, letter count, completed days and streak start date persist in
 * PlayerPrefs through Save. CheckForWordReset runs every frame and picks a new word when the
 * stored word is empty or the calendar day changes. CheckForStreakReset compares days elapsed
 * since the streak start with days completed, to reset a broken streak or to stop letters once
 * today's word is done.
 */
using UnityEngine;
using System;
using System.Globalization;

public class DailyTaskManager : MonoBehaviour 
{
	/// <summary>
	/// Caps the reward table index and the day reported by GetCurrentDayIntoStreak.
	/// </summary>
	private const int MAX_STREAK = 5;

	public static DailyTaskManager Manager;

	public static int[] Rewards = new int[] {500, 1000, 2000, 3000, 5000}; 
	/// <summary>
	/// When set, a streak with five completed days restarts at day 0 on the following day instead
	/// of staying on the top reward.
	/// </summary>
	public static bool RESET_STREAK_ON_COMPLETE = false;

	public static bool SpawningLetters = true;
	public GameObject SweetPrefab;
	public GameObject StarburstPrefab;
	public static GameObject LetterObject;
	private GameObject StarburstObject;
	private float m_SinusoidalTime;

    public static string[] Words = new string[] {"gran", "stick", "whack", "running", "angry", "granny",
                                                "alien", "fish", "truck", "pirate", "mission", "friend",
                                                "mania", "goose", "viral", "board", "tablet",
                                                "tree", "wood", "seed", "leaf",
                                                "zombie", "banana", "candles", "wrath", "tempest", "violin", "magnet", "madness", "pizza",
                                                "party", "cars", "snow", "rain", "icicle", "sickle", "harvest", "moon", "star", "dwarf", "giant", "fantasy", "troll", "bridge", "goblin",
                                                "princess", "tiara", "blimp", "star", "ship", "doom", "shield", "sword", "wand", "mango", "coconut", "punch", "kick", 
                                                "flight", "power", "energy", "rock", "mouse", "comet", "moose", "mousse", "biscuit", "nose", "elephant", "cookies", "giraffe", "prince", "king", "queen", "gorilla",
                                                "white", "snake", "pearl", "dark", "side", "fill", 
                                                "smith", "gloss", "silk", "water", "cliff", "spring", "field", "weaver", "fail", "hunter", "phone", "subway", "surf", "temple", "amazon", "nile", "bucket", "fish", "fisher", "camp", "face", "plane", "plain", "source", "change", "blame", "logs", "merge", "webs", 
                                                "stir", "fire", "fire", "cannon", "torpedo", "happy", "rockstar", "juice", "sugar", "chicken", "doctor", "talking", "hand", "dogs",
						                        "another", "throw", "haste", "beauty", "truth", "pearls", "laughs", "without", "great", "thief", "never", "better", "first", "softly", "water",
						                        "best", "game", "number", "viking", "little", "child", "speak", "loved", "english", "heart", "change", "young", "around", "rounded",
						                        "valentine", "beautiful", "romantic", "affection", "heart", "roses"
	                                            };

	private Texture2D m_CurrentTexture;

	private string m_CurrentWord = string.Empty;
	private int m_WordLetterIndex;
	public int DaysSinceStarting;
	public int CurrentDay;
	public DateTime DateOfMostRecentTaskComplete;
	public DateTime DateOfStartingTaskStreak;
	public DateTime TimeOfLastCheck;

	/// <summary>
	/// Starts true so the first LettersCollectedSinceLastCheck call reports a change; AwardLetter
	/// sets it again.
	/// </summary>
	public bool m_WordDirty = true;

	void Awake()
	{
		Manager = this;
		TimeOfLastCheck = DateTime.Now.Date;
		
		if(PlayerPrefs.HasKey("TimeOfLastCheck"))
			TimeOfLastCheck = DateTime.Parse(PlayerPrefs.GetString("TimeOfLastCheck")).Date;
		
		m_WordLetterIndex = PlayerPrefs.GetInt("NumLetters", 0);
		m_CurrentWord = PlayerPrefs.GetString("CurrentWord", string.Empty);
		CurrentDay = PlayerPrefs.GetInt("CurrentDay", 0);

		DateOfStartingTaskStreak = DateTime.Now.Date;

		if(PlayerPrefs.HasKey("StartingDate"))
			DateOfStartingTaskStreak = DateTime.Parse(PlayerPrefs.GetString("StartingDate"), CultureInfo.InvariantCulture).Date;

		// Word check runs before the streak check; an empty stored word, as left after a completed
		// task, gets a fresh word here.
		CheckForWordReset();
		CheckForStreakReset();
	}

	public int GetCurrentDayIntoStreak() 
	{
		return Mathf.Min(MAX_STREAK, DaysSinceStarting);
	}

	public int GetDaysCompleted()
	{
		return CurrentDay;
	}

	public string GetCurrentWord()
	{
		return m_CurrentWord;
	}

	public int GetNumLettersCollected()
	{
		return m_WordLetterIndex;
	}

	public bool WordAvailable { get { return SpawningLetters; }}

	public bool LettersCollectedSinceLastCheck()
	{
		// Read-and-clear: returns true once after each collected letter, then false until the
		// next.
		bool word_dirty = m_WordDirty;
		m_WordDirty = false;

		return word_dirty;
	}

	void Update()
	{
		CheckForWordReset();
	}

	public void CheckForStreakReset()
	{
		var span = DateTime.Now.Date - DateOfStartingTaskStreak.Date;
		DaysSinceStarting = span.Days;

		// More days elapsed than completed means a day was missed. A streak started 3 days ago
		// with 2 completions restarts at day 0 from today, and the recursive call then sees 0
		// elapsed and 0 completed.
		if(DaysSinceStarting > CurrentDay) {
			CurrentDay = 0;
			DateOfStartingTaskStreak = DateTime.Now.Date;
			ResetWord();
			CheckForStreakReset();
		}

		// Fewer days elapsed than completed means today's word is already done. Completing on the
		// start day makes CurrentDay 1 while 0 days have elapsed, so no letters spawn until
		// tomorrow, when 1 equals 1.
		if(DaysSinceStarting < CurrentDay) {
			SpawningLetters = false;

			// A negative span, from the clock moving before the streak start, also restarts the
			// streak.
			if(DaysSinceStarting < 0) {
				CurrentDay = 0;
				DateOfStartingTaskStreak = DateTime.Now.Date;
				ResetWord();
				CheckForStreakReset();
			}
		}

		if(DaysSinceStarting == CurrentDay && RESET_STREAK_ON_COMPLETE && DaysSinceStarting > MAX_STREAK-1) {
			CurrentDay = 0;
			DateOfStartingTaskStreak = DateTime.Now.Date;
			ResetWord();
			CheckForStreakReset();
		}

		Save();
	}

	public void CheckForWordReset()
	{
		if(m_CurrentWord == string.Empty) {
			ResetWord();

			return;
		} 

		// Limits the date comparison to once every ten seconds; only day-of-month and month are
		// compared, and a change in either starts a new word and rechecks the streak.
		if((DateTime.Now - TimeOfLastCheck).TotalSeconds > 10) {
			if(DateTime.Now.Date.Day != TimeOfLastCheck.Date.Day || DateTime.Now.Date.Month != TimeOfLastCheck.Date.Month) {
				ResetWord();
				CheckForStreakReset();
			}

			TimeOfLastCheck = DateTime.Now;
		}
	}

	public void ResetWord()
	{
		PlayerData.ShowingNewDailyMissionTag = true;
        m_CurrentWord = Words[UnityEngine.Random.Range(0, Words.Length)];
		m_WordLetterIndex = 0;

		// Letters are switched on here, but the CheckForStreakReset call below switches them off
		// again if today's word was already completed.
		SpawningLetters = true;

		CheckForStreakReset();

		Save();
	}

	public void UpdateTimer()
	{

	}

	public void OnUpdate()
	{
		if(StarburstObject != null) {
			// Pulses the starburst scale between 0.3 and 0.4 at 7 radians per second while
			// spinning it 3 degrees per frame about z.
			m_SinusoidalTime += Time.deltaTime * 7f;

			float sin = (Mathf.Sin(m_SinusoidalTime) + 1f) / 2f;
			float scale =  0.3f + sin * 0.1f;
			StarburstObject.transform.Rotate(new Vector3(0f,0f,3f));
			StarburstObject.transform.localScale = new Vector3(scale, scale, scale);

		}
	}

	public void SpawnLetter(stCell cell, Vector3 pos)
	{
		// Only one letter pickup exists at a time; the static reference is cleared by KillLetter.
		if(LetterObject == null) {

			LetterObject = PoolingManager.Create(SweetPrefab);
			LetterObject.transform.position = pos;
			LetterObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

			if(m_CurrentTexture != null) {
				Resources.UnloadAsset(m_CurrentTexture);
				m_CurrentTexture = null;
			}

			// Texture name uses the next uncollected character, e.g. word fish with two letters
			// collected loads letter_s. This needs a non-empty word and an index below its length.
			// The previous texture was unloaded just above, so only one stays loaded.
			m_CurrentTexture = Resources.Load("Art/DailyTaskTextures/letter_" + m_CurrentWord.ToLower()[m_WordLetterIndex], typeof(Texture2D)) as Texture2D;

			if(m_CurrentTexture != null)
				LetterObject.GetComponentInChildren<MeshRenderer>().material.SetTexture("_MainTex", m_CurrentTexture);

			cell.PowerUp = new PowerUpObject(LetterObject, PowerUpType.DailyTaskLetter);

			if(StarburstObject == null) {
				
				StarburstObject = PoolingManager.Create(StarburstPrefab);
				StarburstObject.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			}

			StarburstObject.transform.position = LetterObject.transform.position;
			
			switch(cell.CellDirection)
			{
				case enCellDir.North:
					LetterObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
					StarburstObject.transform.position += new Vector3(0, 0, 0.2f);
					break;
					
				case enCellDir.East:
					LetterObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90 , 0));
					StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 90 , 0));
					StarburstObject.transform.position += new Vector3(0.2f, 0, 0);
					break;
					
				case enCellDir.South:
					LetterObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180 , 0));
					StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180 , 0));
					StarburstObject.transform.position += new Vector3(0, 0, -0.2f);
					break;
					
				case enCellDir.West:
					LetterObject.transform.rotation = Quaternion.Euler(new Vector3(0, 270 , 0));
					StarburstObject.transform.rotation = Quaternion.Euler(new Vector3(0, 270 , 0));
					StarburstObject.transform.position += new Vector3(-0.2f, 0, 0);
					break;
			}

			StarburstObject.SetActive(true);

		}
	}

	public void KillLetter()
	{
		if(LetterObject != null)
		{
			PoolingManager.Recycle(LetterObject);
			LetterObject = null;
		}

		if(StarburstObject != null) {
      	  // The starburst is only hidden, not recycled, and is moved and shown again on the next
      	  // spawn.
      	  StarburstObject.SetActive(false);
		}
	}

	public void AwardLetter()
	{
		m_WordDirty = true;
		KillLetter();
		
		m_WordLetterIndex++;
		
		// Collecting the last letter completes the task. Clearing the word makes the next
		// CheckForWordReset pick a new one, which the streak check then keeps from spawning until
		// the next day.
		if(m_WordLetterIndex >= m_CurrentWord.Length) {
			Mission.AddProgressToMissions(MissionType.CompleteDailyTask, 1f);

			//Awarded for completing the daily task.
			//Note that this is per day completed.
			
			m_CurrentWord = string.Empty;
			SpawningLetters = false;
			
			DateOfMostRecentTaskComplete = DateTime.Now.Date;

			// Reward indexes by days completed so far, capped at the last entry: CurrentDay 0 pays
			// 500, 2 pays 2000, 4 or more pays 5000.
			if(CurrentDay >= MAX_STREAK-1) {
				PlayerData.Coins += Rewards[MAX_STREAK-1];
				NMenuManager.Manager.SendNotification("Daily Task Complete", Rewards[MAX_STREAK-1] + " coin reward!", "");
			} else {
				PlayerData.Coins += Rewards[CurrentDay];
				NMenuManager.Manager.SendNotification("Daily Task Complete", Rewards[CurrentDay] + " coin reward!", "");
			}
				
			GameData.CoinsToSpend = PlayerData.Coins;
			
			CurrentDay++;

			Save();

			Flurry.TrackEvent("DailyTaskComplete", CurrentDay.ToString(), "Current Day");
			GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_DAILYTASK, "Task Complete", "Day " + CurrentDay);
		} else {
			NMenuManager.Manager.SendLetterNotification();
		}
	}

	public void Save()
	{
		PlayerPrefs.SetString("CurrentWord", m_CurrentWord);
		PlayerPrefs.SetInt("CurrentDay", CurrentDay);
		PlayerPrefs.SetInt("NumLetters", m_WordLetterIndex);
		// Written with the invariant culture so Awake can parse it back regardless of device
		// locale.
		PlayerPrefs.SetString("StartingDate", DateOfStartingTaskStreak.Date.ToString(CultureInfo.InvariantCulture));

		PlayerPrefs.Save();
	}
}
