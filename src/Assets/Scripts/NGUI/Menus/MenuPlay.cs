/*
 * Drives the in-run heads-up display. Each frame, Update refreshes the score, collectables,
 * punk-bash counter, resurrection dimming and friend-to-beat widget from GameData, while button
 * handlers spend boosts or resurrections and open the pause menu. Show resets the panels and then
 * shows either the consumable buttons (distance below 20) or the pause button; WaitForPauseResume
 * runs a 3-2-1 countdown and sets the state back to Playing. Notifications and distance banners
 * are coroutines that slide panels in and out, with the tweening flag queuing notifications one at
 * a time. In tutorial runs, LoadTutorialSprites schedules coroutines that wait for set distances
 * and then show hint sprites and arrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

public class MenuPlay : IMenu
{
	private const float MULTIPLIER_HEIGHT_DAMPING = 3f;

	/// <summary>
	/// Converts GameData.MultiplierHeight into the fill sprite's y scale in UpdateMultiplierBar; a
	/// height of 0.5 gives 185.
	/// </summary>
	private const float MULTIPLIER_HEIGHT_SCALE = 370f;

	/// <summary>
	/// Slide duration shared by the achievement, distance and punk panels.
	/// </summary>
	private const float POSITION_TWEEN_TIME = 0.5f;

	private const float ACHIEVEMENT_HOLD_TIME = 3f;

	private const bool ALLOWING_NIL_FACEBOOK_SCORES = false;

	public GameObject ScorePanelObject;

	public UISprite ScorePanelBack;

	public UILabel ScoreLabel;

	public GameObject CoinPanelSprite;

	public UILabel CoinLabel;

	public GameObject ResurrectionPanelSprite;

	public UISprite ResurrectionPanelBack;

	public UILabel ResurrectionLabel;

	public GameObject MultiplierBarObject;

	public UISprite MultiplierBarFill;

	public UISprite MultiplierBarGlow;

	public UILabel MultiplierBarLabel;

	public ButtonEventHandler PauseButton;

	public ButtonEventHandler BoostButton;

	public ButtonEventHandler SuperBoostButton;

	public ButtonEventHandler SuperResurrectionButton;

	public GameObject AchievementPanelObject;

	public UISprite AchievementIcon;

	public UILabel AchievementTitleLabel;

	public UILabel AchievementSubTitleLabel;

	public UILabel LettersLabel;

	public GameObject DistancePanelObject;

	public UILabel DistancePanelLabel;

	public GameObject PunkPanelObject;

	public UILabel PunkPanelLabel;

	public UILabel CollectPanelLabel;

	public UILabel ResumeLabel;

	public UILabel ResumeCountdownLabel;

	public UILabel FacebookFriendScore;

	public UITexture FacebookFriendProfileTexture;

	public GameObject FacebookFriendParent;

	/// <summary>
	/// True while a distance banner coroutine runs. Update checks it so a distance that sits on a
	/// display multiple for many frames starts only one banner.
	/// </summary>
	private bool m_DistanceShown;

	/// <summary>
	/// Whether the punk panel has been slid in; Update tweens only when this changes.
	/// </summary>
	private bool m_ChavPanelShowing;

	/// <summary>
	/// Last punk count written to the label. It is set to -1 outside bash cells, so the label is
	/// rewritten once the count differs from that.
	/// </summary>
	private int ChavsBashed;

	private GamePlayer m_PlayerObject;

	/// <summary>
	/// Set by Show and Hide; UpdateFacebookLeaderboard returns early while this is false.
	/// </summary>
	private bool Showing;

	public GameObject ResumeCountdownParent;

	/// <summary>
	/// True while a notification holds the achievement panel. StartNotificationTween waits on it,
	/// so overlapping notifications play one after another.
	/// </summary>
	private bool tweening;

	public UISprite PrimaryTutorialSprite;

	public UISprite SecondaryTutorialSprite;

	public UISprite TertiaryTutorialSprite;

	public UISprite TutorialSprite4;

	public UISprite TutorialSprite5;

	public UISprite TutorialSprite6;

	public UILabel LeanLeftLabel;

	public UILabel LeanRightLabel;

	/// <summary>
	/// Friend list as returned by Facebook.Scores.GetSortedFriendList; it is replaced only on
	/// refresh and scanned in index order by UpdateFacebookLeaderboard.
	/// </summary>
	private AVFacebookFriend[] m_SortedFriendList;

	/// <summary>
	/// Friend currently shown in the widget. A mid-run change to another friend counts as
	/// BeatFriend mission progress.
	/// </summary>
	private AVFacebookFriend m_FacebookFriendToBeat;

	/// <summary>
	/// Wires the four buttons and caches the scene's GamePlayer. The click handlers dereference
	/// m_PlayerObject, so this must run before any click. It also subscribes to friend stat updates
	/// so the leaderboard rebuilds when scores arrive.
	/// </summary>
	private void Start()
	{
		PauseButton.onTouchUpInside += PauseButtonOnClick;
		BoostButton.onTouchUpInside += BoostButtonOnClick;
		SuperBoostButton.onTouchUpInside += SuperBoostButtonOnClick;
		SuperResurrectionButton.onTouchUpInside += SuperResurrectionButtonOnClick;
		m_PlayerObject = UnityEngine.Object.FindObjectOfType(typeof(GamePlayer)) as GamePlayer;
		AVFacebookUnity.Instance.FriendStatRetrieved += OnFacebookFriendUpdated;
	}

	private void OnApplicationFocus(bool focus)
	{
		// Losing focus goes through the same guards as the button, so nothing opens while dead,
		// outside Playing or in a cutscene.
		if (!focus)
		{
			PauseButtonOnClick(null, null);
		}
	}

	/// <summary>
	/// Ignored in the tutorial; the button hides itself so one press activates the resurrection
	/// once.
	/// </summary>
	private void SuperResurrectionButtonOnClick(object sender, EventArgs e)
	{
		if (!GameData.IsInTutorial)
		{
			m_PlayerObject.ActivateSuperResurrection();
			NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
		}
	}

	private void SuperBoostButtonOnClick(object sender, EventArgs e)
	{
		if (!GameData.IsInTutorial)
		{
			Mission.AddProgressToMissions(MissionType.Boost, 1f);
			// Stock is spent only when the super boost isn't permanent.
			if (PlayerData.PermaSuperBoost == 0)
			{
				GameData.SuperBoostQuantity--;
			}
			GameData.IsSuperBoosting = true;
			m_PlayerObject.SetPlayerAsPowered();
			// Using either boost hides both boost buttons, so only one boost can be started from
			// this display.
			NGUITools.SetActive(BoostButton.gameObject, false);
			NGUITools.SetActive(SuperBoostButton.gameObject, false);
		}
	}

	/// <summary>
	/// Same flow as the super boost, but on the normal boost flags and quantity.
	/// </summary>
	private void BoostButtonOnClick(object sender, EventArgs e)
	{
		if (!GameData.IsInTutorial)
		{
			Mission.AddProgressToMissions(MissionType.Boost, 1f);
			if (PlayerData.PermaBoost == 0)
			{
				GameData.BoostQuantity--;
			}
			GameData.IsBoosting = true;
			m_PlayerObject.SetPlayerAsPowered();
			NGUITools.SetActive(BoostButton.gameObject, false);
			NGUITools.SetActive(SuperBoostButton.gameObject, false);
		}
	}

	/// <summary>
	/// Sender and args are unused, so internal callers pass null.
	/// </summary>
	private void PauseButtonOnClick(object sender, EventArgs e)
	{
		if (!m_PlayerObject.IsDead && GameData.GameState == GameState.Playing && !GameData.IsCameraInCutscene)
		{
			NMenuManager.Manager.DisplayPauseMenu();
		}
	}

	public override void OnBackButtonPressed()
	{
		PauseButtonOnClick(null, null);
	}

	/// <summary>
	/// Must be started as a coroutine. It hides every button and then shows 3, 2 and 1 one second
	/// apart, each scaling from 5x down to 1x and fading in over 0.6 s. After about 3 s it restores
	/// buttons using the same distance rule as Show. Playing is set last, so the pause guards stay
	/// closed until the countdown ends.
	/// </summary>
	public IEnumerator WaitForPauseResume()
	{
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
		NGUITools.SetActive(PauseButton.gameObject, false);
		NGUITools.SetActive(ResumeLabel.gameObject, true);
		NGUITools.SetActive(ResumeCountdownLabel.gameObject, true);
		if (GameData.IsInTutorial)
		{
			// The countdown sits higher in the tutorial (y 200) than in normal runs (y 40).
			ResumeCountdownParent.transform.localPosition = new Vector3(0f, 200f, 0f);
		}
		else
		{
			ResumeCountdownParent.transform.localPosition = new Vector3(0f, 40f, 0f);
		}
		ResumeCountdownLabel.text = "3";
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);
		yield return new WaitForSeconds(1f);
		ResumeCountdownLabel.text = "2";
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);
		yield return new WaitForSeconds(1f);
		ResumeCountdownLabel.text = "1";
		ResumeCountdownLabel.transform.parent.localScale = new Vector3(5f, 5f, 5f);
		ResumeCountdownLabel.alpha = 0f;
		AVUtility.TweenScaleEaseInOut(ResumeCountdownLabel.transform.parent.gameObject, 0.6f, Vector3.one);
		TweenAlpha.Begin(ResumeCountdownLabel.gameObject, 0.6f, 1f);
		yield return new WaitForSeconds(1f);
		ResumeLabel.gameObject.SetActive(false);
		ResumeCountdownLabel.gameObject.SetActive(false);
		// From distance 20 on, only the pause button returns; before that, the consumable buttons
		// are offered again.
		if (GameData.DistanceThisRun >= 20)
		{
			ShowPause();
		}
		else
		{
			ShowPowerups();
		}
		GameData.GameState = GameState.Playing;
	}

	/// <summary>
	/// Reinitialises the HUD on every display, parking the achievement panel at its hidden y 42 and
	/// the distance panel at x -100.
	/// </summary>
	public override void Show()
	{
		base.Show();
		AVAdwhirlManager.Instance.HideAdvert();
		Showing = true;
		UpdateCoinDisplay();
		// LoadTutorialSprites calls StopAllCoroutines. That ends any running notification or
		// distance banner, which is why tweening and m_DistanceShown are cleared below. It must
		// come before UpdateMultiplierDisplay, or the glow coroutine started there would be
		// cancelled.
		LoadTutorialSprites();
		UpdateMultiplierDisplay();
		// Snaps the bar to its current height instead of animating.
		UpdateMultiplierBar(false);
		UpdateResurrectionDisplay();
		ChavsBashed = 0;
		AchievementPanelObject.transform.localPosition = new Vector3(0f, 42f, 0f);
		tweening = false;
		TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, 42f, 0f));
		TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -270f, 0f));
		m_DistanceShown = false;
		// Buttons are only chosen while Playing; otherwise they keep their current state.
		if (GameData.GameState == GameState.Playing)
		{
			if (GameData.DistanceThisRun >= 20)
			{
				ShowPause();
			}
			else
			{
				ShowPowerups();
			}
		}
		NGUITools.SetActive(ResumeLabel.gameObject, false);
		NGUITools.SetActive(ResumeCountdownLabel.gameObject, false);
		// x 110 is the widget's parked position; UpdateWidgetWithNewFriend slides out to 110 and
		// back in to -40.
		FacebookFriendParent.transform.localPosition = new Vector3(110f, 0f, 0f);
		Facebook.Scores.RequestScores();
		// Builds from the currently stored list now. FriendStatRetrieved triggers another refresh
		// when new scores arrive.
		UpdateFacebookLeaderboard(true);
	}

	public override void Hide()
	{
		base.Hide();
		Showing = false;
	}

	/// <summary>
	/// Past the opening stretch, consumables are withdrawn and only pause remains.
	/// </summary>
	private void ShowPause()
	{
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
		NGUITools.SetActive(PauseButton.gameObject, true);
	}

	/// <summary>
	/// Each consumable button shows if the player owns at least one or has the permanent flag set
	/// to 1. All stay hidden in the tutorial. Pause is hidden while these are offered.
	/// </summary>
	private void ShowPowerups()
	{
		if (!GameData.IsInTutorial)
		{
			if (PlayerData.Boost > 0 || PlayerData.PermaBoost == 1)
			{
				NGUITools.SetActive(BoostButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(BoostButton.gameObject, false);
			}
			if (PlayerData.SuperBoost > 0 || PlayerData.PermaSuperBoost == 1)
			{
				NGUITools.SetActive(SuperBoostButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(SuperBoostButton.gameObject, false);
			}
			if (PlayerData.SuperResurrection > 0 || PlayerData.PermaResurrection == 1)
			{
				NGUITools.SetActive(SuperResurrectionButton.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(BoostButton.gameObject, false);
			NGUITools.SetActive(SuperBoostButton.gameObject, false);
			NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
		}
		NGUITools.SetActive(PauseButton.gameObject, false);
	}

	/// <summary>
	/// Same button layout as ShowPause, exposed for other callers.
	/// </summary>
	public void HideStartingConsumables()
	{
		NGUITools.SetActive(BoostButton.gameObject, false);
		NGUITools.SetActive(SuperBoostButton.gameObject, false);
		NGUITools.SetActive(SuperResurrectionButton.gameObject, false);
		NGUITools.SetActive(PauseButton.gameObject, true);
	}

	/// <summary>
	/// Keeps the coin panel right-aligned: the sprite's x is 120 minus the measured label width, so
	/// a width of 60 puts it at x 60. It also animates the multiplier bar.
	/// </summary>
	public void UpdateCoinDisplay()
	{
		CoinLabel.text = GameData.CoinsCollectedOnRun.ToString("N0");
		Bounds bnds = NGUIMath.CalculateRelativeWidgetBounds(CoinPanelSprite.transform, CoinLabel.transform);
		CoinPanelSprite.transform.localPosition = new Vector3(120f - bnds.size.x, -40f, 0f);
		UpdateMultiplierBar();
	}

	/// <summary>
	/// Each call plays the multiplier sound and restarts the glow fade, not just a text update.
	/// </summary>
	public void UpdateMultiplierDisplay()
	{
		MultiplierBarLabel.text = GameData.GetCurrentInGameMultiplier().ToString("N0") + "x";
		AudioManager.Manager.PlaySound(AudioManager.Manager.MenuMultiplierPower);
		StartCoroutine(FadeInMultiplierGlow());
		UpdateMultiplierBar();
	}

	/// <summary>
	/// Fades the glow in over 0.5 s, holds it until 3.5 s after start, then fades it out over 0.5
	/// s.
	/// </summary>
	private IEnumerator FadeInMultiplierGlow()
	{
		MultiplierBarGlow.color = new Color(255f, 255f, 255f, 0f);
		TweenColor.Begin(MultiplierBarGlow.gameObject, 0.5f, Color.white);
		yield return new WaitForSeconds(3.5f);
		TweenColor.Begin(MultiplierBarGlow.gameObject, 0.5f, new Color(255f, 255f, 255f, 0f));
	}

	public void UpdateMultiplierBar()
	{
		UpdateMultiplierBar(true);
	}

	/// <summary>
	/// Heights at or below zero are clamped to 0.01, so the fill's y scale stays positive. Width is
	/// fixed at 23.
	/// </summary>
	public void UpdateMultiplierBar(bool animated)
	{
		float y = MULTIPLIER_HEIGHT_SCALE * GameData.MultiplierHeight;
		if (y <= 0f)
		{
			y = 0.01f;
		}
		if (animated)
		{
			TweenScale scaleTween = TweenScale.Begin(MultiplierBarFill.gameObject, 0.3f, new Vector3(23f, y, 1f));
			scaleTween.method = UITweener.Method.EaseOut;
		}
		else
		{
			MultiplierBarFill.transform.localScale = new Vector3(23f, y, 1f);
		}
	}

	public void HidePauseButton()
	{
		PauseButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// The panel is shown only while the quantity is above zero, right-aligned like the coin panel
	/// but at y -110.
	/// </summary>
	public void UpdateResurrectionDisplay()
	{
		if (GameData.ResurrectionQuantity > 0)
		{
			if (!ResurrectionPanelSprite.activeSelf)
			{
				NGUITools.SetActive(ResurrectionPanelSprite, true);
			}
			ResurrectionLabel.text = GameData.ResurrectionQuantity.ToString("N0");
			Bounds bnds = NGUIMath.CalculateRelativeWidgetBounds(ResurrectionPanelSprite.transform, ResurrectionLabel.transform);
			ResurrectionPanelSprite.transform.localPosition = new Vector3(120f - bnds.size.x, -110f, 0f);
		}
		else
		{
			NGUITools.SetActive(ResurrectionPanelSprite, false);
		}
	}

    /// <summary>
    /// iconName only selects the type. Empty gives DailyTaskComplete with no icon,
    /// "achievement-icon2" gives Achievement, and anything else gives Mission, which always shows
    /// "mission-icon".
    /// </summary>
    public void DisplayNotification(string title, string message, string iconName)
    {
        if (iconName == string.Empty)
        {
            StartCoroutine(StartNotificationTween(title, message, MenuPlay.NotificationType.DailyTaskComplete));
            return;
        }
        if (iconName == "achievement-icon2")
        {
            StartCoroutine(StartNotificationTween(title, message, MenuPlay.NotificationType.Achievement));
            return;
        }
        StartCoroutine(StartNotificationTween(title, message, MenuPlay.NotificationType.Mission));
    }

	public void DisplayLetterNotification()
	{
		StartCoroutine(StartNotificationTween(string.Empty, string.Empty, NotificationType.DailyTaskLetter));
	}

	/// <summary>
	/// Polls each frame while another notification holds the panel, and drops this one if the menu
	/// panel is deactivated meanwhile. It slides to y -42, holds 3.5 s, slides back to 42, and
	/// releases the flag after that 0.5 s slide, about 4 s in total.
	/// </summary>
	private IEnumerator StartNotificationTween(string title, string message, NotificationType type)
	{
		while (tweening)
		{
			if (!Panel.activeSelf)
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		if (!Panel.activeSelf)
		{
			tweening = false;
		}
		else
		{
			tweening = true;
			// Builds the word with NGUI colour tags: one tag before the collected letters and
			// another before the first uncollected one. With "PUNK" and 2 collected, that gives
			// tag1, "PU", tag2, "NK".
			if (type == NotificationType.DailyTaskLetter)
			{
				string currentWord = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
				string displayedWordString = string.Empty;
				bool hitYellow = false;
				bool hitGrey = false;
				for (int i = 0; i < currentWord.Length; i++)
				{
					if (i < DailyTaskManager.Manager.GetNumLettersCollected())
					{
						if (!hitYellow)
						{
							hitYellow = true;
							displayedWordString += "[FFBA00]";
						}
					}
					else if (!hitGrey)
					{
						hitGrey = true;
						displayedWordString += "[888888]";
					}
					displayedWordString += currentWord[i];
				}
				LettersLabel.text = displayedWordString;
				NGUITools.SetActive(LettersLabel.gameObject, true);
				NGUITools.SetActive(AchievementIcon.gameObject, false);
				NGUITools.SetActive(AchievementTitleLabel.gameObject, false);
				NGUITools.SetActive(AchievementSubTitleLabel.gameObject, false);
			}
			else
			{
				if (type == NotificationType.DailyTaskComplete)
				{
					NGUITools.SetActive(AchievementIcon.gameObject, false);
				}
				else
				{
					NGUITools.SetActive(AchievementIcon.gameObject, true);
					// The icon is sized pixel-perfect for its sprite and then halved.
					AchievementIcon.spriteName = (type != NotificationType.Mission) ? "achievement-icon2" : "mission-icon";
					AchievementIcon.MakePixelPerfect();
					AchievementIcon.transform.localScale *= 0.5f;
				}
				NGUITools.SetActive(AchievementTitleLabel.gameObject, true);
				NGUITools.SetActive(AchievementSubTitleLabel.gameObject, true);
				NGUITools.SetActive(LettersLabel.gameObject, false);
				AchievementTitleLabel.text = title;
				AchievementSubTitleLabel.text = message;
			}
			TweenPosition posTween = TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, -42f, 0f));
			posTween.method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(3.5f);
			posTween = TweenPosition.Begin(AchievementPanelObject, POSITION_TWEEN_TIME, new Vector3(0f, 42f, 0f));
			posTween.method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(0.5f);
			tweening = false;
		}
	}

	/// <summary>
	/// Slides the banner from x -100 to 100, holds 3.5 s, slides back, and clears m_DistanceShown
	/// after the return slide.
	/// </summary>
	private IEnumerator ShowDistanceASync(int distance)
	{
		m_DistanceShown = true;
		DistancePanelLabel.text = distance.ToString("N0") + "m";
		TweenPosition posTween = TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(100f, -270f, 0f));
		yield return new WaitForSeconds(3.5f);
		posTween = TweenPosition.Begin(DistancePanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -270f, 0f));
		posTween.method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.5f);
		m_DistanceShown = false;
	}

	/// <summary>
	/// Hides every tutorial sprite and lean label, then stops all coroutines on this component, and
	/// returns outside the tutorial. In the tutorial it resets the tweens under the primary sprite
	/// and queues one coroutine per hint. Each waits for its own distance, and many share
	/// PrimaryTutorialSprite, so distinct distances keep them apart.
	/// </summary>
	private void LoadTutorialSprites()
	{
		NGUITools.SetActive(PrimaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(SecondaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(TertiaryTutorialSprite.gameObject, false);
		NGUITools.SetActive(TutorialSprite4.gameObject, false);
		NGUITools.SetActive(TutorialSprite5.gameObject, false);
		NGUITools.SetActive(TutorialSprite6.gameObject, false);
		NGUITools.SetActive(LeanLeftLabel.gameObject, false);
		NGUITools.SetActive(LeanRightLabel.gameObject, false);
		StopAllCoroutines();
		if (!GameData.IsInTutorial)
		{
			return;
		}
		// Arrows travel 150 units either side of centre. Rotation 0 points up, 180 down, and 90 or
		// 270 sideways for the turning arrows.
		Vector3 vecDown = new Vector3(0f, -150f, 0f);
		Vector3 vecUp = new Vector3(0f, 150f, 0f);
		Vector3 vecLeft = new Vector3(-150f, 0f, 0f);
		Vector3 vecRight = new Vector3(150f, 0f, 0f);
		UITweener[] tutorialTweens = PrimaryTutorialSprite.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < tutorialTweens.Length; i++)
		{
			UITweener tween = tutorialTweens[i];
			tween.Reset();
			tween.StopAllCoroutines();
		}
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-desktop-tiltkeys", new Vector3(0f, 70f, 0f), TutorialData.DISTANCE_BASH_PUNKS, 2.5f, 0f, true));
		StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-desktop-bash", new Vector3(0f, -50f, 0f), TutorialData.DISTANCE_BASH_PUNKS, 2.5f));
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-desktop-up", new Vector3(0f, 0f, 0f), TutorialData.DISTANCE_JUMPING, 3f));
		// Three arrows repeat the same cue 50 distance units apart.
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 225, vecDown, vecUp));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 275, vecDown, vecUp));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 325, vecDown, vecUp));
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-desktop-down", new Vector3(0f, 0f, 0f), TutorialData.DISTANCE_SLIDING, 3f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 400, vecUp, vecDown, 180f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 450, vecUp, vecDown, 180f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 500, vecUp, vecDown, 180f));
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-desktop-leftright", new Vector3(0f, 0f, 0f), TutorialData.DISTANCE_TURNING, 3f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 600, vecRight, vecLeft, 90f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 650, vecLeft, vecRight, 270f));
		StartCoroutine(ShowArrow(PrimaryTutorialSprite, "tut-uparrow", 700, vecRight, vecLeft, 90f));
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-desktop-tiltkeys", new Vector3(0f, 70f, 0f), TutorialData.DISTANCE_TILTING, 2.5f, 0f, true));
		StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-desktop-narrow", new Vector3(0f, -50f, 0f), TutorialData.DISTANCE_TILTING, 2.5f));
		StartCoroutine(ShowTutorialText(PrimaryTutorialSprite, "tut-scoremultiplier", new Vector3(0f, -50f, 0f), TutorialData.DISTANCE_SCORE_MULTIPLIER, 4f));
		StartCoroutine(ShowTutorialText(SecondaryTutorialSprite, "tut-scoremultiplier-arrow", new Vector3(-120f, 110f, 0f), TutorialData.DISTANCE_SCORE_MULTIPLIER, 4f));
	}

	private IEnumerator ShowTutorialTextWithSprite()
	{
		yield break;
	}

	/// <summary>
	/// Overload defaulting rotation to 0.
	/// </summary>
	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time)
	{
		yield return StartCoroutine(ShowTutorialText(sprite, spriteName, pos, distance, time, 0f));
	}

	/// <summary>
	/// Overload defaulting showKeys to false.
	/// </summary>
	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time, float rotation)
	{
		yield return StartCoroutine(ShowTutorialText(sprite, spriteName, pos, distance, time, rotation, false));
	}

	/// <summary>
	/// Waits each frame until the distance is reached, but skips the hint if the run is already
	/// more than 25 past it. With distance 100 and a run at 130, nothing is shown.
	/// </summary>
	private IEnumerator ShowTutorialText(UISprite sprite, string spriteName, Vector3 pos, int distance, float time, float rotation, bool showKeys)
	{
		while (GameData.DistanceThisRun < distance)
		{
			yield return new WaitForEndOfFrame();
		}
		if (GameData.DistanceThisRun > distance + 25)
		{
			yield break;
		}
		NGUITools.SetActive(sprite.gameObject, true);
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.transform.localPosition = pos;
		sprite.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
		// Key labels A and D sit 77 units either side of centre and 40 below the sprite, fading in
		// over 0.5 s.
		if (showKeys)
		{
			LeanLeftLabel.gameObject.SetActive(true);
			LeanRightLabel.gameObject.SetActive(true);
			LeanLeftLabel.transform.localPosition = new Vector3(-77f, pos.y - 40f, 0f);
			LeanRightLabel.transform.localPosition = new Vector3(77f, pos.y - 40f, 0f);
			LeanLeftLabel.text = "A";
			LeanRightLabel.text = "D";
			LeanLeftLabel.alpha = 0f;
			LeanRightLabel.alpha = 0f;
			TweenAlpha.Begin(LeanLeftLabel.gameObject, 0.5f, 1f);
			TweenAlpha.Begin(LeanRightLabel.gameObject, 0.5f, 1f);
		}
		sprite.color = new Color(255f, 255f, 255f, 0f);
		TweenColor.Begin(sprite.gameObject, 0.5f, Color.white);
		yield return new WaitForSeconds(time);
		// A destroyed sprite compares equal to null in Unity, so the fade-out is skipped.
		if (sprite == null)
		{
			yield break;
		}
		TweenColor.Begin(sprite.gameObject, 0.5f, new Color(255f, 255f, 255f, 0f));
		if (showKeys)
		{
			TweenAlpha.Begin(LeanLeftLabel.gameObject, 0.5f, 0f);
			TweenAlpha.Begin(LeanRightLabel.gameObject, 0.5f, 0f);
		}
	}

	/// <summary>
	/// Overload defaulting rotation to 0.
	/// </summary>
	private IEnumerator ShowArrow(UISprite sprite, string spriteName, int distance, Vector3 vecFrom, Vector3 vecTo)
	{
		yield return StartCoroutine(ShowArrow(sprite, spriteName, distance, vecFrom, vecTo, 0f));
	}

	/// <summary>
	/// The arrow appears at vecFrom, fades in over 0.25 s and moves to vecTo over 1 s. Its fade-out
	/// starts at 0.5 s, so it fades while still moving.
	/// </summary>
	private IEnumerator ShowArrow(UISprite sprite, string spriteName, int distance, Vector3 vecFrom, Vector3 vecTo, float rotation)
	{
		while (GameData.DistanceThisRun < distance)
		{
			yield return new WaitForEndOfFrame();
		}
		if (GameData.DistanceThisRun > distance + 25)
		{
			yield break;
		}
		NGUITools.SetActive(sprite.gameObject, true);
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.transform.localPosition = vecFrom;
		sprite.color = new Color(255f, 255f, 255f, 0f);
		sprite.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
		TweenColor.Begin(sprite.gameObject, 0.25f, Color.white);
		TweenPosition posTween = TweenPosition.Begin(sprite.gameObject, 1f, vecTo);
		posTween.method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.5f);
		if (sprite == null)
		{
			yield break;
		}
		TweenColor.Begin(sprite.gameObject, 0.5f, new Color(255f, 255f, 255f, 0f));
	}

	private void Update()
	{
		CollectPanelLabel.text = NMenuManager.Manager.GetCollectablesMenu().GetAmountString();
		string s = GameData.ScoreThisRun.ToString("N0");
		// The backing sprite is re-measured only when the formatted length changes, for example
		// "999" to "1,000", not on every frame.
		if (ScoreLabel.text.Length != s.Length)
		{
			ScoreLabel.text = s;
			Bounds bnds = NGUIMath.CalculateRelativeWidgetBounds(ScorePanelObject.transform, ScoreLabel.transform);
			ScorePanelBack.transform.localPosition = new Vector3(-280f + bnds.size.x, 0f, 0f);
		}
		else
		{
			ScoreLabel.text = s;
		}
		// A banner starts at every nonzero multiple of DistanceToDisplayCounter; m_DistanceShown
		// blocks a restart during the roughly 4 s banner.
		if (!m_DistanceShown && GameData.DistanceThisRun % GameConstants.DistanceToDisplayCounter == 0 && GameData.DistanceThisRun != 0)
		{
			StartCoroutine(ShowDistanceASync(GameData.DistanceThisRun));
		}
		if (m_ChavPanelShowing && ChavsBashed != GameData.ChavsHit - 1)
		{
			// The label shows ChavsHit minus one.
			ChavsBashed = GameData.ChavsHit - 1;
			PunkPanelLabel.text = "Punks Bashed:" + Environment.NewLine + ChavsBashed.ToString("N0");
			PunkPanelLabel.transform.localScale = new Vector3(48f, 48f, 1f);
			TweenScale scaleTween = TweenScale.Begin(PunkPanelLabel.gameObject, 0.2f, new Vector3(41f, 41f, 1f));
			scaleTween.method = UITweener.Method.EaseOut;
		}
		// The punk panel slides in to x 100 while the player's cell is a ChavBash cell, and out to
		// x -100 otherwise.
		if (GameData.PlayerCurrentCell != null && GameData.PlayerCurrentCell.CellType == enCellType.ChavBash)
		{
			if (!m_ChavPanelShowing)
			{
				m_ChavPanelShowing = true;
				TweenPosition posTween = TweenPosition.Begin(PunkPanelObject, POSITION_TWEEN_TIME, new Vector3(100f, -360f, 0f));
				posTween.method = UITweener.Method.EaseInOut;
			}
		}
		else
		{
			ChavsBashed = -1;
			if (m_ChavPanelShowing)
			{
				m_ChavPanelShowing = false;
				TweenPosition posTween = TweenPosition.Begin(PunkPanelObject, POSITION_TWEEN_TIME, new Vector3(-100f, -360f, 0f));
				posTween.method = UITweener.Method.EaseInOut;
			}
		}
		// The resurrection counter is dimmed to half alpha while a resurrection is active or
		// cooling down.
		if (GameData.ResurrectionCooldownLeft > 0f || GameData.ResurrectionTimeLeft > 0f)
		{
			ResurrectionPanelBack.alpha = 0.5f;
			ResurrectionLabel.alpha = 0.5f;
		}
		else
		{
			ResurrectionPanelBack.alpha = 1f;
			ResurrectionLabel.alpha = 1f;
		}
		// An open message box requests pause every frame, subject to the handler's guards.
		if (AVMsgBox.IsShowingDialog())
		{
			PauseButtonOnClick(this, null);
		}
		// Without a refresh, this only checks whether the run score has passed the displayed
		// friend.
		UpdateFacebookLeaderboard(false);
		if (Input.GetKeyDown(KeyCode.P))
		{
			OnBackButtonPressed();
		}
	}

	/// <summary>
	/// Hides the texture, downloads the friend's picture if it is missing, and creates an
	/// Unlit/Transparent Colored material once per texture. It then shows the picture at 64x64.
	/// </summary>
	private IEnumerator LoadFacebookProfilePic(UITexture texture, AVFacebookFriend friend)
	{
		NGUITools.SetActive(texture.gameObject, false);
		if (friend.ProfilePicture == null)
		{
			yield return StartCoroutine(AVFacebookUnity.Instance.DownloadProfileImage(friend));
		}
		if (texture.material == null)
		{
			Shader shader = Shader.Find("Unlit/Transparent Colored");
			Material mMat = new Material(shader);
			texture.material = mMat;
		}
		texture.material.mainTexture = friend.ProfilePicture;
		texture.transform.localScale = new Vector3(64f, 64f, 1f);
		NGUITools.SetActive(texture.gameObject, true);
	}

	/// <summary>
	/// pos ends at the last index, before the first friend the run score beats, whose score is at
	/// least the run score. With scores 500, 300, 100, a run of 350 gives pos 0 and a run of 50
	/// gives pos 2. A run of 600 also gives pos 0, because the loop breaks at once.
	/// </summary>
	private void UpdateFacebookLeaderboard(bool refreshFriends)
	{
		if (refreshFriends)
		{
			m_SortedFriendList = Facebook.Scores.GetSortedFriendList();
		}
		if (!Showing || m_SortedFriendList == null || m_SortedFriendList.Length <= 0)
		{
			return;
		}
		int pos = 0;
		for (int i = 0; i < m_SortedFriendList.Length; i++)
		{
			if (GameData.ScoreThisRun > m_SortedFriendList[i].Score)
			{
				break;
			}
			pos = i;
		}
		// Acts when the target moves to a friend with a positive score, or on any refresh. Mission
		// progress counts only when a previous target existed and this isn't a refresh. On refresh
		// with a zero-score friend, the old target stays but the widget is re-shown.
		if ((m_FacebookFriendToBeat != m_SortedFriendList[pos] && m_SortedFriendList[pos].Score > 0) || refreshFriends)
		{
			if (m_SortedFriendList[pos].Score > 0)
			{
				if (m_FacebookFriendToBeat != null && !refreshFriends)
				{
					Mission.AddProgressToMissions(MissionType.BeatFriend, 1f);
				}
				m_FacebookFriendToBeat = m_SortedFriendList[pos];
			}
			StartCoroutine(UpdateWidgetWithNewFriend(m_FacebookFriendToBeat));
		}
	}

	/// <summary>
	/// Slides the widget out, swaps in the score and picture while hidden, then slides it back to x
	/// -40. A null friend leaves the widget untouched.
	/// </summary>
	private IEnumerator UpdateWidgetWithNewFriend(AVFacebookFriend friend)
	{
		if (friend == null)
		{
			yield break;
		}
		AVUtility.TweenPositionEaseInOut(FacebookFriendParent, TWEEN_POSITION_TIME, new Vector3(110f, 0f, 0f));
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		FacebookFriendScore.text = friend.Score.ToString("N0");
		yield return StartCoroutine(LoadFacebookProfilePic(FacebookFriendProfileTexture, friend));
		AVUtility.TweenPositionEaseInOut(FacebookFriendParent, TWEEN_POSITION_TIME, new Vector3(-40f, 0f, 0f));
	}

	/// <summary>
	/// A refresh re-reads the whole friend list before updating the widget.
	/// </summary>
	private void OnFacebookFriendUpdated()
	{
		UpdateFacebookLeaderboard(true);
	}

	public override string ToString()
	{
		return string.Format("Play");
	}

	public class TutorialInstruction
	{
	}

	/// <summary>
	/// Chooses the panel layout in StartNotificationTween. DailyTaskLetter shows only the coloured
	/// word, DailyTaskComplete hides the icon, and Achievement and Mission set their own icon
	/// sprites.
	/// </summary>
	public enum NotificationType
	{
		Achievement,
		Mission,
		DailyTaskLetter,
		DailyTaskComplete
	}
}
