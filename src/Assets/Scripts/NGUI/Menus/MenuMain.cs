/*
 * Drives the main menu screen. Start wires each button to a handler, and every navigation handler
 * runs the same guarded hide animation before it hands control to the menu manager. Show refreshes
 * the alerts and promotion buttons, offers the India promotion once per day, then checks whether
 * the server's What's New version is newer than the build. m_Animating blocks further clicks while
 * a hide tween runs. Update shows an interstitial advert once one is ready, if the menu has just
 * launched or returned from a run outside the tutorial. The day-based checks rely on LoadData and
 * SaveData keeping the last visit time in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MenuMain : IMenu
{
	private const float ADVERT_HEIGHT_OFFSET = -10.0f;
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Server data whose versionCode is compared with the build version to decide whether the
	/// What's New menu opens.
	/// </summary>
	public WhatsNewServerData whatNew;
	
	public UISprite TitleSprite;
	public UISprite StoreAlert;
	public UISprite DailyTaskAlert;
	public UISprite MissionAlert;
	public UISprite SubtitleSprite;
	
	public ButtonEventHandler DailyTaskButton;
	public ButtonEventHandler MissionsButton;
	public ButtonEventHandler MoreCoinsButton;
	public ButtonEventHandler OptionsButton;
	public ButtonEventHandler StoreButton;
	public ButtonEventHandler ScreenButton;
	
	public ButtonEventHandler LogoButtonHandler;
	
	public ButtonEventHandler India7DaysButtonHandler;
	
	public ButtonEventHandler PlayButton;
	
	
	public ButtonEventHandler DebugButton;
	
	
	/// <summary>
	/// Activated while an interstitial advert is on screen, and deactivated when the advert is
	/// dismissed or the app pauses or resumes.
	/// </summary>
	public GameObject interstitalStopper;
	
	
	public GameObject ButtonsParent;
	public GameObject TitleParentObject;
	public GameObject IndiaButtonParentObject;
	public UILabel TapToPlayLabel;
	public UILabel IndiaDaysRemainingLabel;
	
	public Transform collectable;
	public Transform mysteryMachine;
	
	public GameObject screenshotObject;
	
	public DayPromoData indiaDaysData;
	
	public TweenScale wobbleTween;
	
	/// <summary>
	/// Set from the start of AnimatedHide until its finish action has run, and every navigation
	/// handler ignores clicks while it is set, so repeated taps cannot queue several transitions.
	/// </summary>
	private bool m_Animating = false;
	
	
	
	
	/// <summary>
	/// The previous visit time read by LoadData for its key, or DateTime.MinValue when nothing was
	/// stored.
	/// </summary>
	private DateTime m_CurrentTimeStamp;
	public static DateTime cuttoffDateCupid = new DateTime(2014,  2, 24);
	public static DateTime cuttoffDateEasterBunny = new DateTime(2014,  5, 1);
	public static DateTime cuttoffDateFootballer = new DateTime(2014,  7, 14);
	
	/// <summary>
	/// Show compares this with today's date; once the date is past it, the India promotion menu is
	/// no longer opened.
	/// </summary>
	public static DateTime cuttoffDateIndia = new DateTime(2014,  11, 30);
	
	
	
	/// <summary>
	/// Stores the current local time as a string in PlayerPrefs, under a key derived from
	/// cutOffTime by AVUtility.ScrambleStringFlip, and saves at once.
	/// </summary>
	public void SaveData(string cutOffTime)
	{
		PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(cutOffTime), System.DateTime.Now.ToString());
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reads the stored time into m_CurrentTimeStamp, then overwrites it with the current time
	/// through SaveData. Each call therefore reports the time of the previous call, and the first
	/// call reports DateTime.MinValue.
	/// </summary>
	public void LoadData(string cutOffTime)
	{
		string originTimeStamp = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(cutOffTime), string.Empty);
		
		if (originTimeStamp != string.Empty)
		{
			// Parses the string that SaveData wrote with DateTime.ToString.
			m_CurrentTimeStamp = DateTime.Parse(originTimeStamp);
		}
		else
		{
			m_CurrentTimeStamp = DateTime.MinValue;
		}
		
		SaveData(cutOffTime);
	}
	
	
	/// <summary>
	/// Unity calls this once before the first Update, so the buttons do nothing until these
	/// handlers are attached.
	/// </summary>
	void Start()
	{
		if(GameConstants.screenshotMode)
		{
			screenshotObject.SetActive(false);
		}
		
		PlayerPrefs.SetInt("menu_AppPreviouslyLaunched", 1);
		PlayerPrefs.Save();
		
		DailyTaskButton.onTouchUpInside += new BtnEventHandle(DailyTaskButtonOnClick);
		MissionsButton.onTouchUpInside += new BtnEventHandle(MissionsButtonOnClick);
		MoreCoinsButton.onTouchUpInside += new BtnEventHandle(MoreCoinsButtonOnClick);
		OptionsButton.onTouchUpInside += new BtnEventHandle(OptionsButtonOnClick);
		StoreButton.onTouchUpInside += new BtnEventHandle(StoreButtonOnClick);
		ScreenButton.onTouchUpInside += new BtnEventHandle(ScreenOnClick);
		
		LogoButtonHandler.onTouchUpInside += new BtnEventHandle(OnLogoClick);
		
		India7DaysButtonHandler.onTouchUpInside += new BtnEventHandle(DayButtonOnClick);
		
		DebugButton.onTouchUpInside += new BtnEventHandle(DebugButtonOnClick);	
		
		// Keeps the stopper visible for exactly as long as an interstitial is presented.
		AVAdvertisingManager.Instance.InterstitialPresentedAction += delegate {
			interstitalStopper.SetActive(true);
		};
		
		AVAdvertisingManager.Instance.InterstitialDismissedAction += delegate {
			interstitalStopper.SetActive(false);
		};
		
		// The debug button exists only when GameConstants.enableDebugButton is set.
		DebugButton.gameObject.SetActive(GameConstants.enableDebugButton);
		
		UpdateSpecialButtons();
		
		// PlayButton shares ScreenOnClick with the tap-anywhere screen button; Show leaves only
		// one of the two visible, depending on the build.
		PlayButton.onTouchUpInside += new BtnEventHandle(ScreenOnClick);
		
		ResetTransformsForAnimation();
		
		// Without a touchscreen, the prompt asks for a press instead of a tap.
		if(!AVApplication.HasTouchscreen())
		{
			TapToPlayLabel.text = "PRESS SCREEN TO PLAY!";
		}
		
		AVAdvertisingManager.Instance.CreateManager();
		MenuOfferWall.CheckForUncollectedRewards();
	}
	
	
	/// <summary>
	/// Resets the wobble tween before playing it, so each tap replays it from the start.
	/// </summary>
	private void OnLogoClick(System.Object sender, System.EventArgs e)
	{
		wobbleTween.enabled = true;
		wobbleTween.Reset();
		wobbleTween.Play(true);
	}
	
	/// <summary>
	/// Records analytics and plays the sound at once, but calls PlayGame only after AnimatedHide
	/// has finished its tween.
	/// </summary>
	private void ScreenOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Play", "Button");
			Flurry.TrackEvent("PlayGame", "Main Menu", "Location");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.PlayGame();
			}));
			
			AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
		}
	}
			
	private void StoreButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Store", "Button");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayStoreMenu();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
	
	private void OptionsButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Options", "Button");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayOptionsMenu();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
		
	private void MoreCoinsButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Costumes", "Button");
			Flurry.TrackEvent("OpenCostumes", "Main Menu", "Location");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayCostumePanel();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
	
	private void MissionsButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Missions", "Button");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayMissionsMenu();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
	
	private void DailyTaskButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "Daily Task", "Button");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayDailyTaskMenu();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
	
	private void DayButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("MainMenuNav", "7 Days India", "Button");
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayIndiaMenu();
			}));
			
			AudioManager.PlayMenuForward();
		}
	}
	
	/// <summary>
	/// Adds 100 gems and 250000 coins, then copies the coin total into GameData.CoinsToSpend so
	/// spending sees the new balance. It refreshes the coin display and unlocks every character
	/// skin.
	/// </summary>
	private void DebugButtonOnClick(System.Object sender, System.EventArgs e)
	{
		
		PlayerData.Gems += 100;
		
		PlayerData.Coins += 250000;
		GameData.CoinsToSpend = PlayerData.Coins;
		
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		
		
		GranRunCharacters charFac = NMenuManager.Manager.GetCostumeMenu().Characters;
		for(int i = 0; i < charFac.Characters.Length; ++i)
		{
			charFac.UnlockSkinAndSelect(charFac.Characters[i].characterName);
		}
	}
	
	/// <summary>
	/// Loads promotion progress. At 7 or more completed days the India group is hidden; otherwise
	/// the label shows the days left, e.g. 3 completed gives "4".
	/// </summary>
	private void UpdateSpecialButtons()
	{
		CupidDaysData.LoadData();
		EasterBunnyDaysData.LoadData();
		indiaDaysData.LoadData();
		
		if(indiaDaysData.NumberDaysCompleted >= 7)
		{
			IndiaButtonParentObject.gameObject.SetActive(false);
		}
		else
		{
			IndiaDaysRemainingLabel.text = (7 - indiaDaysData.NumberDaysCompleted).ToString();
			IndiaDaysRemainingLabel.gameObject.SetActive(true);
		}
		
	}
	
	
	/// <summary>
	/// Unity calls this with true on pause and false on resume. The stopper is cleared in both
	/// cases, and on resume the What's New check repeats if it has not fired yet.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		interstitalStopper.SetActive(false);
		
		if(!pauseStatus)
		{
			if(!hasShownYet)
			{
				if(!string.IsNullOrEmpty(whatNew.versionCode))
				{
					if(GameConstants.VersionBase() != whatNew.versionCode)
					{
						// Only the second and third dot-separated parts are compared, so each
						// version string needs at least three numeric parts. For example, build
						// "1.4.2" against server "1.5.0" gives 4 < 5 and opens What's New, while
						// "1.5.3" against "1.5.1" does not.
						int cv_major = int.Parse(GameConstants.VersionBase().Split('.')[1]);
						int sv_major = int.Parse(whatNew.versionCode.Split('.')[1]);
						int cv_minor = int.Parse(GameConstants.VersionBase().Split('.')[2]);
						int sv_minor = int.Parse(whatNew.versionCode.Split('.')[2]);
						
						if(cv_major < sv_major || 
						   ((cv_major == sv_major) && (cv_minor < sv_minor)))
						{
							hasShownYet = true;
							NMenuManager.Manager.DisplayWhatsNew();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Once What's New has been shown, neither Show nor a resume opens it again for this instance.
	/// </summary>
	bool hasShownYet = false;
	
	int pressTimes = 0;
	int pressTimes1 = 0;
	int pressTimes2 = 0;
	
	bool hasShownCollect = false;
	
	bool movingButtons = false;
	
	
	
	/// <summary>
	/// Cleared when the first interstitial is shown, so only the first advert after launch depends
	/// on it.
	/// </summary>
	public bool hasLaunched = true;
	
	/// <summary>
	/// Polls each frame while the panel is active. The advert shows on the first frame it is ready
	/// and either condition holds, and neither condition includes tutorial time.
	/// </summary>
	public void Update()
	{
		if(Panel.activeSelf)
		{
			if((hasLaunched && !GameData.IsInTutorial) ||
			   (GameData.HasJustBeenInRun && !GameData.IsInTutorial))
			{
				if(AVAdvertisingManager.Instance.IsInterstitialReady())
				{
					hasLaunched = false;
					AVAdvertisingManager.Instance.ShowInterstitial();
				}
			}
		}
	}

	
	/// <summary>
	/// Calls base Show first, then runs the promotion checks, the slide-in animation, the alert
	/// states and the version check.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		
		
		MenuCostume menu = NMenuManager.Manager.GetCostumeMenu();
		// The India branch runs only before the cutoff date and while the Slumboy character is
		// still locked.
		if((System.DateTime.Now.Date > cuttoffDateIndia) || !menu.Characters.IsCharacterLocked(menu.Characters.Slumboy.characterName))
		{
			IndiaButtonParentObject.SetActive(false);
			
		}
		else
		{
			LoadData("PromotionMenuIndiaShow");
			
			// Compares calendar dates, so a last visit at 23:00 and a visit at 01:00 the next day
			// count as one day. A first visit, which reads MinValue, also qualifies. LoadData has
			// already stored the current time, so a second Show on the same day does not open the
			// menu.
			if ((System.DateTime.Now.Date - m_CurrentTimeStamp.Date).TotalDays >= 1)
			{
				
				MenuCostume costumeMenu = NMenuManager.Manager.GetCostumeMenu();
				if(costumeMenu.Characters.IsCharacterLocked(costumeMenu.Characters.Slumboy.characterName))
				{
					NMenuManager.Manager.DisplayIndiaMenu();
				}
				
			}
		}
		
		IndiaButtonParentObject.SetActive(false);
		
		
		mysteryMachine.transform.localPosition = new Vector3(0.0f, -164.0f, 0.0f);
		
		if(MenuCollectables.isCollectablesActive && hasShownCollect)
		{
			hasShownCollect = false;
			
			if(!NMenuManager.Manager.GetCollectablesMenu().HasUnlocked())
			{
				NMenuManager.Manager.DisplayCollectableMenu();
			}
		}
		
		// Clears the just-ran flag that Update reads.
		GameData.HasJustBeenInRun = false;
		
		StartCoroutine(AnimatedShow());
		
		if(!AVUtility.IsIOSDeviceGash())
		{
			
		}
		
		AchievementData.SendAchievementsToGameCenter();
		
		NGUITools.SetActive(StoreAlert.gameObject, false);
			
		#region Platformstuff
		
		// Web portal builds hide the tap-to-play button and label and keep PlayButton; all other
		// builds hide PlayButton.
		if (GameConstants.CompileForKibaWebPortal == true)
		{
			NGUITools.SetActive(ScreenButton.gameObject, false);
			NGUITools.SetActive(TapToPlayLabel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(PlayButton.gameObject, false);
		}
		
		// The alerts follow PlayerData flags; MenuMissions.Show clears ShowingNewMissionTag, so
		// the mission alert goes once that menu has been opened.
		if (MissionAlert != null)
		{
			if (PlayerData.ShowingNewMissionTag == true)
			{
				NGUITools.SetActive(MissionAlert.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(MissionAlert.gameObject, false);
			}
		}
		
		if (DailyTaskAlert != null)
		{
			if (PlayerData.ShowingNewDailyMissionTag == true)
			{
				NGUITools.SetActive(DailyTaskAlert.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(DailyTaskAlert.gameObject, false);
			}
		}
		
		if (SubtitleSprite != null)
		{
			NGUITools.SetActive(SubtitleSprite.gameObject, false);
		}
		
		#endregion
		
		
		CupidDaysData.LoadData();
		
		UpdateSpecialButtons();
		
		
		LoadData("EasterInfoCutoffTimer");
		
		bool wasShownEaster = false;
		
		if(!wasShownEaster)
		{
			if(!hasShownYet)
			{
				// The same version check that OnApplicationPause runs on resume.
				if(!string.IsNullOrEmpty(whatNew.versionCode))
				{
					if(GameConstants.VersionBase() != whatNew.versionCode)
					{
						int cv_major = int.Parse(GameConstants.VersionBase().Split('.')[1]);
						int sv_major = int.Parse(whatNew.versionCode.Split('.')[1]);
						int cv_minor = int.Parse(GameConstants.VersionBase().Split('.')[2]);
						int sv_minor = int.Parse(whatNew.versionCode.Split('.')[2]);
						
						if(cv_major < sv_major || 
						   ((cv_major == sv_major) && (cv_minor < sv_minor)))
						{
							hasShownYet = true;
							NMenuManager.Manager.DisplayWhatsNew();
						}
					}
				}
			}
		}
	}
	
	public override void Hide()
	{
		base.Hide();
		
		// close out any rogue adverts
		AVAdvertisingManager.Instance.CancelAutoShowInterstitial();
	}
			
	/// <summary>
	/// Tweens ButtonsParent to pos. Calls made while a move is running return at once, because
	/// movingButtons stays set for TWEEN_POSITION_TIME.
	/// </summary>
	IEnumerator MoveBottomButtons(Vector3 pos)
	{
		if(movingButtons)
			yield break;
		
		movingButtons = true;
		
		AVUtility.TweenPositionEaseInOut(ButtonsParent, TWEEN_POSITION_TIME, pos);
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		movingButtons = false;
	}
	
	/// <summary>
	/// Snaps everything to the hidden layout, then starts the label fade-in and the title slide
	/// down to y -250 in the same frame, without waiting for them.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		ResetTransformsForAnimation();
		
		TweenAlpha.Begin(TapToPlayLabel.gameObject, TWEEN_POSITION_TIME, 1.0f);
		
		AVUtility.TweenPositionEaseInOut(TitleParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -250.0f, 0.0f));
		AVUtility.TweenPositionEaseInOut(ButtonsParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));
		yield break;
	}
	
	/// <summary>
	/// Fades the label out and slides the title back up to 142, then waits TWEEN_POSITION_TIME. It
	/// runs finishAction before clearing m_Animating, so the next menu opens only after the tween.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		TweenAlpha.Begin(TapToPlayLabel.gameObject, TWEEN_POSITION_TIME, 0.0f);
		
		AVUtility.TweenPositionEaseInOut(TitleParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 142.0f, 0.0f));
		AVUtility.TweenPositionEaseInOut(ButtonsParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		finishAction();
		
		m_Animating = false;
		yield break;
	}
	
	/// <summary>
	/// The hidden layout AnimatedShow starts from: label transparent, title raised to 142, buttons
	/// at the origin.
	/// </summary>
	private void ResetTransformsForAnimation()
	{
		TapToPlayLabel.alpha = 0.0f;
		
		TitleParentObject.transform.localPosition = new Vector3(0.0f, 142.0f, 0.0f);
		ButtonsParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Acts only when no dialog is showing and the platform allows quitting. Player data is saved
	/// before the question, so it is written even if the answer is no, and a yes pops this menu
	/// after the hide animation.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		if(!AVMsgBox.IsShowingDialog() && AVApplication.CanQuitToDesktop())
		{
			PlayerData.SaveAll();
			AVMsgBox.Show("Are You Sure?", "Gran still needs you to help her!" + 
										  Environment.NewLine + 
										  "Are you sure you want to quit?", 
										  AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response)
			{
				if(response == AVMsgBoxResponse.YES)
				{
					if (!m_Animating)
					{
						StartCoroutine(AnimatedHide( delegate { NMenuManager.Manager.PopMenu(); } ));
						
						AudioManager.PlayMenuBack();
					}
				}
			} );
		}
	}
	
	public override string ToString()
	{
		return string.Format("Main Menu");
	}
}
