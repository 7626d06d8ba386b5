/*
 * Runs the mystery-box reward screen. Showing the menu resets the ball and waits for a tap on the
 * token button, which plays the ball animation and starts a timed wait. Update ends the wait on a
 * screen tap or when the wait time passes, then calls CompletedAnimation. CompletedAnimation picks
 * a reward from the MysterySpreadsheet lists and shows the matching object, and GiveReward credits
 * PlayerData, sets the label and saves. Closing either replays a fast opening until timesPlayed
 * reaches boughtAmount or pops the menu, and purchase timing and counts are kept for analytics
 * events sent on pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MenuMysteryBox : IMenu
{
	/// <summary>
	/// Values double as indexes into rewardObject and match the integers in the spreadsheet's
	/// object-type lists, which are cast straight to this enum.
	/// </summary>
	public enum RewardType
	{
		Coins = 0,
		Characters = 1,
		Gems = 2,
		Resurrections = 3,
		DoubleJump = 4,
		Boost = 5,
		SuperBoost = 6,
		SuperResurrections = 7,
	}
	
	public RewardType currentReward;
	public int currentRewardValue;
	/// <summary>
	/// One-based; subtracting 1 gives the index into characterTypes, characterAmounts,
	/// characterNames and characterTokenObjects.
	/// </summary>
	public int currentCharacterID;
	public GameObject[] rewardObject;
	public GameObject[] characterTokenObjects;
	
	public UILabel rewardLabel;
	public UILabel collectableLabel;
	
	public AudioSource mysteryAudio;
	
	/// <summary>
	/// Set by StartWait and cleared once the reward is given, so Update calls CompletedAnimation
	/// once per wait.
	/// </summary>
	private bool isWaitingForComplete;
	private double waitStartTime;
	private float completeTime;
	
	public MysterySpreadsheet mysterySheet;
	
	public GameObject popupScreen;
	public GameObject ScaleParent;
	public Animation ballObject;
	public ScaleUp sparkle;
	private float startTime;
	private float lastBoughtTime;
	/// <summary>
	/// Running average in seconds between Show calls; see Show for how it is updated.
	/// </summary>
	private float averageTimeBought;
	private int boxesBought;
	
	[HideInInspector]
	public int timesPlayed = 0;
	public int boughtAmount = 0;
	
	/// <summary>
	/// These three arrays are parallel: index i gives the collectable name, the character it
	/// unlocks and the token count needed, e.g. index 1 needs 50 Belts for JudoGirl.
	/// </summary>
	public static string[] characterNames = new string[]
	{
		"Zappers",
		"Belts",
		"Ketchup Bottles",
		"Wheels",
	};
	public static GranRunCharacters.CharacterNames[] characterTypes = new GranRunCharacters.CharacterNames[]
	{
		GranRunCharacters.CharacterNames.Alien,
		GranRunCharacters.CharacterNames.JudoGirl,
		GranRunCharacters.CharacterNames.HotDogGuy,
		GranRunCharacters.CharacterNames.GoKarter,
	};
	public static int[] characterAmounts = new int[]
	{
		25, //Zapper
		50, //Belt
		100, //Ketchup
		200, //Wheel Wizard
	};
	
	public ButtonEventHandler closeScreen;
	public ButtonEventHandler tokenButton;
	
	private bool isDoubleBalls;
	private bool hasLoadedSheet;
	
	void Start()
	{
		this.startTime = Time.time;
		this.lastBoughtTime = Time.time;
		closeScreen.onTouchUpInside += CloseClick;
		tokenButton.onTouchUpInside += TokenClick;
		
		// Both opening clips run at 1.2x speed.
		ballObject["Play"].speed = 1.2f;
		ballObject["FastPlay"].speed = 1.2f;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Only on pause: logs the average when it is below 12 hours (43200 seconds), logs the
		// count of boxes shown since the last pause, then resets that count.
		if (pauseStatus)
		{
			//Analytics!
			if (this.averageTimeBought < (60 * 60 * 12)) 
			{
				GoogleAnalytics.Instance.LogEvent("MysteryBox", "Average Frequency Bought", string.Empty, (long)averageTimeBought);
			}
			GoogleAnalytics.Instance.LogEvent("MysteryBox", "Bought Amount", string.Empty, boxesBought);
			this.boxesBought = 0;
		}
	}
	
	void OnEnable()
	{
	}
	
	void PlaySparkleSound()
	{
		// Play is called before the time is set, so playback jumps to the 4.5-second point of the
		// clip at 1.2x pitch.
		this.mysteryAudio.Play();
		this.mysteryAudio.pitch = 1.2f;
		this.mysteryAudio.time = 4.5f;
	}
	
	void Update()
	{
		if (isWaitingForComplete)
		{
			// Multi-ball waits last 2 seconds, so the sparkle part of the clip starts at 1.9
			// seconds; single openings play the clip from the start after 2.5 seconds. The
			// isPlaying check keeps the clip from restarting every frame.
			if (isDoubleBalls == true)
			{
				if (Time.time - waitStartTime > 1.9f && mysteryAudio.isPlaying == false)
				{
					PlaySparkleSound();
				}
			}
			else
			{
				if (Time.time - waitStartTime > 2.5f && mysteryAudio.isPlaying == false)
				{
					this.mysteryAudio.Play();
					this.mysteryAudio.pitch = 1.2f;
					this.mysteryAudio.time = 0.0f;
				}
			}
			
			// Any tap ends the wait early; both branches stop the current clip, play the sparkle,
			// give the reward and clear the flag so this runs once.
			if (Input.GetMouseButtonDown(0))
			{
				this.mysteryAudio.Stop();
				PlaySparkleSound();
				CompletedAnimation();
				isWaitingForComplete = false;
			}
			else if (Time.time - waitStartTime > completeTime)
			{
				this.mysteryAudio.Stop();
				PlaySparkleSound();
				CompletedAnimation();
				isWaitingForComplete = false;
			}
		}
	}
	
	/// <summary>
	/// Waits for the complete.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	public void StartWait(float waitTime)
	{
		completeTime = waitTime;
		waitStartTime = Time.time;
		isWaitingForComplete = true;
	}
	
	/// <summary>
	/// Randoms the value and generates the item based on weights
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="chancesList">Chances list.</param>
	private int RandomValue(List<int> chancesList)
	{
		// Example with weights {10, 30, 60}: the total is 100, and a roll of 35 passes 10 and
		// lands under 40, returning index 1. If every weight is 0 the roll is 0, no index matches,
		// and 0 is returned.
		int totalWeighting = 0;
		
		for (int i = 0; i < chancesList.Count; i++)
		{
			totalWeighting += chancesList[i];
		}
		
		//Define our range
		int randomNumber = UnityEngine.Random.Range(0, totalWeighting);
		int countedWeighting = 0;
		
		//Go through the list, getting the random number to add our ranges onto
		for (int i = 0; i < chancesList.Count; i++)
		{
			countedWeighting += chancesList[i];

			if (randomNumber < countedWeighting)
			{
				return i;
			}
			
		}
		
		return 0;
	}
	
	/// <summary>
	/// Gives the costume.
	/// </summary>
	/// <param name="characterIDToUnlock">Character ID to unlock.</param>
	void GiveCostume(GranRunCharacters.CharacterNames characterIDToUnlock)
	{
		MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
		// Unlocks only a character that is still locked, then refreshes the costume menu's
		// selected skin.
		if (costumeMenu.Characters.IsCharacterLocked(characterIDToUnlock))
		{
			costumeMenu.Characters.UnlockSkinAndSelect(characterIDToUnlock);
			costumeMenu.DetectCurrentSkinForCharacterSelect();
		}
	}
	
	/// <summary>
	/// Gives the reward.
	/// </summary>
	void GiveReward()
	{
		switch (currentReward)
		{
			case RewardType.Coins:
			{
				PlayerData.Coins += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Coins";
				
				break;
			}
			case RewardType.Characters:
			{
				// Tokens are stored per character under a key built from the one-based ID.
				string reference = "CharacterToken" + currentCharacterID.ToString();
				int ID = currentCharacterID - 1;
				
				MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
				if (costumeMenu.Characters.IsCharacterLocked(characterTypes[ID]))
				{				
					int currentTokenAmount = PlayerData.GetCharacterTokenUnlocked("CharacterToken" + currentCharacterID.ToString());
					
					PlayerData.SetCharacterTokenUnlocked(reference, (currentTokenAmount + currentRewardValue));
				
					//Give Costume if past amount!
					if ((currentTokenAmount + currentRewardValue) >= characterAmounts[ID])
					{
						GiveCostume(characterTypes[ID]);
					}
	
					if (ID < characterNames.Length)
					{
						rewardLabel.text = currentRewardValue + "x " + characterNames[ID];
					}
					else
					{
						rewardLabel.text = currentRewardValue + "x Collectables";					
					}
					
					string characterName = costumeMenu.Characters.GetCharacterDataForPrefab(characterTypes[ID]).Name;
					collectableLabel.gameObject.SetActive(true);
					if (characterAmounts[ID] - (currentTokenAmount + currentRewardValue) > 0)
					{
						collectableLabel.text = string.Format("Collect {0} More to Unlock \n{1}", characterAmounts[ID] - (currentTokenAmount + currentRewardValue), characterName);
					}
					else
					{
						collectableLabel.text = string.Format("{0} Unlocked!", characterName);
					}
				}
				else
				{
					//Give coins instead, somehow character was already unlocked!
					this.currentReward = RewardType.Coins;
					this.currentRewardValue = 1000;
					characterTokenObjects[ID].SetActive(false);
					rewardObject[(int)this.currentReward].SetActive(true);
					
					PlayerData.Coins += 1000;
					rewardLabel.text = currentRewardValue + "x Coins";
				}
					
				break;
			}
			case RewardType.Gems:
			{
				PlayerData.Gems += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Gems";
				
				break;
			}
			case RewardType.Resurrections:
			{
				PlayerData.Resurrection += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Resurrections";			
				
				break;
			}
			case RewardType.DoubleJump:
			{
				PlayerData.DoubleJump += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Double Jumps";
				
				break;
			}
			case RewardType.Boost:
			{
				PlayerData.Boost += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Boosts";
				
				break;
			}
			case RewardType.SuperBoost:
			{
				PlayerData.SuperBoost += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Super Boosts";
				
				break;
			}
			case RewardType.SuperResurrections:
			{
				PlayerData.SuperResurrection += currentRewardValue;
				rewardLabel.text = currentRewardValue + "x Super Resurrections";
				
				break;
			}
		}
		
		//Get rid of pluralization when at 1
		if (currentRewardValue <= 1)
		{
			this.rewardLabel.text = this.rewardLabel.text.Substring(0, this.rewardLabel.text.Length - 1);
		}
		
		PlayerData.SaveAll();
		FinalBit();
	}
	
	private void FinalBit()
	{
		// Hides the ball and shows the close button and result popup, ending one opening.
		this.closeScreen.gameObject.SetActive(true);
		this.ballObject.gameObject.SetActive(false);
		this.popupScreen.gameObject.SetActive(true);
	}

	/// <summary>
	/// Swaps upgrade rewards the player already owns permanently for a single resurrection
	/// </summary>
	void GetRewardPerma(ref RewardType objectType, ref int objectValue)
	{
		if (objectType == RewardType.DoubleJump && PlayerData.PermaDoubleJump >= 1)
		{
			objectType = RewardType.Resurrections;
			objectValue = 1;
		}
		
		if (objectType == RewardType.SuperBoost && PlayerData.PermaSuperBoost >= 1)
		{
			objectType = RewardType.Resurrections;
			objectValue = 1;
		}
		
		if (objectType == RewardType.Boost && PlayerData.PermaBoost >= 1)
		{
			objectType = RewardType.Resurrections;
			objectValue = 1;
		}
	}
	
	/// <summary>
	/// Picks the reward, from the initial list first and afterwards randomly based on weighting, then shows and gives it
	/// </summary>
	private void CompletedAnimation()
	{
		// A saved counter walks through the scripted initial rewards one per box; tier rolls are
		// used only after all of them have been given.
		int currentMysteryBoxNumber = PlayerPrefs.GetInt("CurrentMysteryBox", 0);
		if (currentMysteryBoxNumber >= mysterySheet.initalObjectType.Count)
		{
			/*
			 * BOX CHANCES
			 * 0:Common
			 * 1:UnCommon
			 * 2:Rare
			 * 3:JackPot
			 */
			int randomChance = RandomValue(this.mysterySheet.boxChances);
			
			/*
			 * COMMON CHANCES
			 */
			if (randomChance == 0)
			{
				// Entries for characters already unlocked are dropped from all four common lists
				// together so the indexes stay aligned, and i-- re-checks the entry that moved
				// into the removed slot. This changes the sheet's own lists.
				for (int i = 0; i < this.mysterySheet.commonObjectType.Count; i++)
				{
					//Remove character reward because it has already been won
					if (this.mysterySheet.commonObjectType[i] == (int)RewardType.Characters)
					{
						int characterIDToGive = this.mysterySheet.commonCharacterIDs[i]-1;
						MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
						if(!(costumeMenu.Characters.IsCharacterLocked(characterTypes[characterIDToGive])))
						{
							this.mysterySheet.commonObjectType.RemoveAt(i);
							this.mysterySheet.commonObjectValue.RemoveAt(i);
							this.mysterySheet.commonObjectChance.RemoveAt(i);
							this.mysterySheet.commonCharacterIDs.RemoveAt(i);
							i--;
						}
					}
				}
				
				//If common list is empty reload it
				if (this.mysterySheet.commonObjectType.Count <= 0 && !this.hasLoadedSheet)
				{
					this.hasLoadedSheet = true;
					this.mysterySheet.LoadNewCommon();
				}
				
				int currentRandomChance = RandomValue(this.mysterySheet.commonObjectChance);
				
				// The picked index is used in the type, value and ID lists alike, so these lists
				// must have the same length and order.
				this.currentReward = (RewardType)this.mysterySheet.commonObjectType[currentRandomChance];
				this.currentRewardValue = this.mysterySheet.commonObjectValue[currentRandomChance];
				this.currentCharacterID = this.mysterySheet.commonCharacterIDs[currentRandomChance];
				GetRewardPerma(ref this.currentReward, ref this.currentRewardValue);
			}
			
			/*
			 * UNCOMMON CHANCES
			 */
			if (randomChance == 1)
			{
				int currentRandomChance = RandomValue(this.mysterySheet.uncommonObjectChance);
				
				this.currentReward = (RewardType)this.mysterySheet.uncommonObjectType[currentRandomChance];
				this.currentRewardValue = this.mysterySheet.uncommonObjectValue[currentRandomChance];
				this.currentCharacterID = this.mysterySheet.uncommonCharacterIDs[currentRandomChance];
				GetRewardPerma(ref this.currentReward, ref this.currentRewardValue);
			}
			
			/*
			 * RARE CHANCES
			 */
			if (randomChance == 2)
			{
				int currentRandomChance = RandomValue(this.mysterySheet.rareObjectChance);
				
				this.currentReward = (RewardType)this.mysterySheet.rareObjectType[currentRandomChance];
				this.currentRewardValue = this.mysterySheet.rareObjectValue[currentRandomChance];
				this.currentCharacterID = this.mysterySheet.rareCharacterIDs[currentRandomChance];
				GetRewardPerma(ref this.currentReward, ref this.currentRewardValue);
			}
			
			/*
			 * JACKPOT CHANCES
			 */
			if (randomChance == 3)
			{
				int currentRandomChance = RandomValue(this.mysterySheet.jackPotObjectChance);
				
				this.currentReward = (RewardType)this.mysterySheet.jackPotObjectType[currentRandomChance];
				this.currentRewardValue = this.mysterySheet.jackPotObjectValue[currentRandomChance];
				this.currentCharacterID = this.mysterySheet.jackPotCharacterIDs[currentRandomChance];
				GetRewardPerma(ref this.currentReward, ref this.currentRewardValue);
			}
		}
		else
		{
			// For example, with a counter of 0 the first initial entry is given and the counter is
			// saved as 1, so the next box gives the second entry even after a restart.
			int objectNumber = currentMysteryBoxNumber;
			
			this.currentReward = (RewardType)this.mysterySheet.initalObjectType[objectNumber];
			this.currentRewardValue = this.mysterySheet.initalObjectValue[objectNumber];
			this.currentCharacterID = this.mysterySheet.initalCharacterIDs[objectNumber];
			GetRewardPerma(ref this.currentReward, ref this.currentRewardValue);
			
			objectNumber++;
			
			PlayerPrefs.SetInt("CurrentMysteryBox", objectNumber);
			PlayerPrefs.Save();
		}
		
		//Objects
		this.rewardLabel.gameObject.SetActive(true);
		this.sparkle.gameObject.SetActive(true);
		this.sparkle.ActivateScale();
		// All reward and token objects are hidden first so only the one for this reward shows;
		// GiveReward may still swap it if a character reward turns into coins.
		for (int i = 0; i < this.rewardObject.Length; i++)
		{
			this.rewardObject[i].SetActive(false);
		}
		
		for (int i = 0; i < this.characterTokenObjects.Length; i++)
		{
			this.characterTokenObjects[i].SetActive(false);
		}
		
		if (this.currentReward == RewardType.Characters)
		{
			this.characterTokenObjects[(currentCharacterID - 1)].SetActive(true);
		}
		else
		{
			this.rewardObject[(int)this.currentReward].SetActive(true);
		}
	
		// Credits and saves the reward, then shows the close button through FinalBit.
		GiveReward();
	}
	
	void TokenClick(object sender, EventArgs e)
	{
		// Starts the full-speed opening; hiding the token button keeps it from starting a second
		// wait.
		this.mysteryAudio.Stop();
		ballObject.Play("Play");
		this.tokenButton.gameObject.SetActive(false);
		StartWait(6.8f);
	}
	
	void CloseClick(object sender, EventArgs e)
	{
		// Example: with boughtAmount 3, the first two closes replay a fast opening, and the third
		// resets timesPlayed to 0 and boughtAmount to 1 before popping the menu.
		this.timesPlayed++;
		
		if (this.timesPlayed < this.boughtAmount)
		{
			SetupGacha(true);
		}
		else
		{
			this.timesPlayed = 0;
			this.boughtAmount = 1;
			
			StartCoroutine(AnimatedHide(() =>
			{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}
	
	public void ShowGacha()
	{
		this.ballObject.gameObject.SetActive(true);
		this.ballObject.Play("Idle");
	}
	
	public void SetupGacha(bool isMultiBall)
	{
		this.mysteryAudio.Stop();
		
		// A single opening hides the ball until ShowGacha runs after TWEEN_POSITION_TIME and waits
		// for the token button. A multi-ball opening skips the button and starts a 2-second wait
		// on the fast clip.
		if (!isMultiBall)
		{		
			this.ballObject.gameObject.SetActive(false);
			Invoke("ShowGacha",TWEEN_POSITION_TIME);
			this.tokenButton.gameObject.SetActive(true);
		}
		
		else
		{
			this.ballObject.gameObject.SetActive(true);	
			this.tokenButton.gameObject.SetActive(false);
			this.ballObject.Play("FastPlay");
			StartWait(2.0f);
		}
		
		// Read by Update to choose when the sparkle sound starts.
		this.isDoubleBalls = isMultiBall;
		this.popupScreen.gameObject.SetActive(false);
		this.collectableLabel.gameObject.SetActive(false);
		this.rewardLabel.gameObject.SetActive(false);
		
		for (int i = 0; i < this.rewardObject.Length; i++)
		{
			this.rewardObject[i].SetActive(false);
		}	
		
		for (int i = 0; i < this.characterTokenObjects.Length; i++)
		{
			this.characterTokenObjects[i].SetActive(false);
		}
			
		this.sparkle.gameObject.SetActive(false);
		this.closeScreen.gameObject.SetActive(false);
	}
	
	public override void Show()
	{
		
		base.Show();
		
		// Counts this box for the analytics event sent on pause.
		this.boxesBought++;
		
		this.isWaitingForComplete = false;
		
		//Analytics
		//Average time the player buys the box frequently
		if ((Time.time - this.lastBoughtTime) < (60*60*12))
		{
			this.averageTimeBought = ((this.averageTimeBought + (Time.time - this.lastBoughtTime)) / 2f);
		}
		this.lastBoughtTime = Time.time;
		
		//Time to buy first box
		if (PlayerPrefs.GetInt("HasBoughtMysteryToken") == 0)
		{
			GoogleAnalytics.Instance.LogEvent("MysteryBox", "Time Since Bought First", string.Empty, (long)(Time.time - this.startTime));
		}
		PlayerPrefs.SetInt("HasBoughtMysteryToken", 1);
		PlayerPrefs.Save();
		
		// Resets the screen before the scale-in tween starts.
		SetupGacha(false);
		StartCoroutine(AnimatedShow());
		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	private IEnumerator AnimatedShow()
	{
		// Scales the panel from a quarter of its size to full size over 0.75 seconds.
		this.ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		TweenScale scaleTween = TweenScale.Begin(this.ScaleParent, 0.75f, Vector3.one);
		scaleTween.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(0.75f);
	}
	
	private IEnumerator AnimatedHide(System.Action finishAction)
	{
		// The action runs at once and the coroutine ends without any animation.
		finishAction();
		
		yield break;
	}
	
	public override string ToString()
	{
		return string.Format("Character Advertisement");
	}
}
