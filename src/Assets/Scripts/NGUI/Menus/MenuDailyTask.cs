/*
 * Displays a five-day reward streak as tabs A to E, a live countdown to local midnight, and either
 * today's word with its collected letters highlighted or a preview of the next day's coin reward.
 * Show has DailyTaskManager reset and update before reading the rewards, letters and streak
 * position, then slides the tabs in one after another. UpdateLetters and then UpdateTabs choose
 * where the glint sprite sits by reparenting it, and Update plays the glint about every two
 * seconds while the menu is shown. AnimatingMenu blocks back presses during the slide-in and
 * slide-out, and the slide-out ends by popping the menu.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuDailyTask : IMenu
{
	public UISprite GlintSprite;
	public ButtonEventHandler BackButton;
	public ButtonEventHandler MoreGamesButton;
	
	public UILabel TimeRemainingLabel;
	/// <summary>
	/// -1 never matches a seconds value, so the first Update always writes the label.
	/// </summary>
	private int m_PreviousSecond = -1;
	private int m_GlintSeconds = 0;
	/// <summary>
	/// A glint starts once this many displayed seconds have ticked since the last one.
	/// </summary>
	private int m_SecondsUntilGlint = 2;
	
	public UILabel LettersLabel;
	
	public UISprite ReturnTomorrowRewardSprite;
	public GameObject ReturnTomorrowParentObject;
	public UILabel ReturnTomorrowAmountLabel;
	public UISprite ReturnTomorrowIconSprite;
	
	/// <summary>
	/// Tab x positions are 120 apart; TabCX keeps its default of 0, so tab C is centered.
	/// </summary>
	private float TabAX = -240f;
	private float TabBX = -120f;
	private float TabCX;
	private float TabDX = 120f;
	private float TabEX = 240f;
	
	public GameObject ButtonParentObject;
	
	private bool AnimatingMenu;
	
	[Serializable]
	public class RewardTab
	{
		public GameObject ParentObject;
		public UISprite TabBackSprite;
		public UISprite IconSprite;
		public UILabel TabCostLabel;
		public UILabel TabDayLabel;
		
		public void SetAsComplete(string day)
		{
			TabBackSprite.spriteName = "daily-panel3";
			TabBackSprite.MakePixelPerfect();
			TabDayLabel.text = day;
		}
		
		public void SetAsTodayIncomplete()
		{
			TabBackSprite.spriteName = "daily-panel2";
			TabBackSprite.MakePixelPerfect();
			TabDayLabel.text = "TODAY";
		}
		
		public void SetAsIncomplete(string day)
		{
			TabBackSprite.spriteName = "daily-panel1";
			TabBackSprite.MakePixelPerfect();
			TabDayLabel.text = day;
		}
	}
	
	public RewardTab TabA;
	public RewardTab TabB;
	public RewardTab TabC;
	public RewardTab TabD;
	public RewardTab TabE;
	
	private bool m_ShowingGlint = false;
	
	private void Start()
	{
		BackButton.onTouchUpInside += BackButtonOnClick;
		MoreGamesButton.onTouchUpInside += OnMoreGamesPressed;
		GlintSprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
	}
	
	private void OnMoreGamesPressed( System.Object sender, EventArgs e )
	{
		MenuWebBranding.OpenBox10Link();
	}
	
	// Update is called once per frame
	private void Update ()
	{	
		// Time left until the next local midnight. The work below runs only when the seconds
		// component changes, about once a second.
		TimeSpan span = (DateTime.Today.AddDays(1) - DateTime.Now);
		
		if (span.Seconds != m_PreviousSecond)
		{
			m_PreviousSecond = span.Seconds;
			// Single-digit parts get a leading zero, so 5 h 3 m 9 s shows as 05:03:09.
			string hours = ((span.Hours.ToString().Length == 1) ? "0" : string.Empty) + span.Hours;
			string mins = ((span.Minutes.ToString().Length == 1) ? "0" : string.Empty) + span.Minutes;
			string secs = ((span.Seconds.ToString().Length == 1) ? "0" : string.Empty) + span.Seconds;
			TimeRemainingLabel.text = "Time Remaining: " + hours + ":" + mins + ":" + secs;
			
			if (m_ShowingGlint)
			{
				// Counts displayed seconds, so with m_SecondsUntilGlint at 2 a glint starts on
				// every second tick.
				++m_GlintSeconds;
				if (m_GlintSeconds >= m_SecondsUntilGlint)
				{
					m_GlintSeconds = 0;
					StartCoroutine( ShowGlint() );
				}
			}
		}
	}
	
	public override void Show()
	{
		base.Show();
		// The manager is refreshed first so the rewards, word and streak read below are current.
		DailyTaskManager.Manager.CheckForWordReset();
		DailyTaskManager.Manager.UpdateTimer();
		
		// Rewards indices 0 to 4 map to tabs A to E. N0 adds group separators and drops decimals,
		// so 1500 shows as 1,500 in an English culture.
		TabA.TabCostLabel.text = DailyTaskManager.Rewards[0].ToString("N0");
		TabB.TabCostLabel.text = DailyTaskManager.Rewards[1].ToString("N0");
		TabC.TabCostLabel.text = DailyTaskManager.Rewards[2].ToString("N0");
		TabD.TabCostLabel.text = DailyTaskManager.Rewards[3].ToString("N0");
		TabE.TabCostLabel.text = DailyTaskManager.Rewards[4].ToString("N0");
		
		UpdateLetters();
		UpdateTabs();
		
		StartCoroutine( AnimatedShow() );
		
		m_ShowingGlint = true;
		
		PlayerData.ShowingNewDailyMissionTag = false;
		
		// When GameConstants.CompileForKibaWebPortal is set, the two buttons move to fixed
		// positions.
		if(GameConstants.CompileForKibaWebPortal)
		{
			MoreGamesButton.transform.localPosition = new Vector3(-105, 70, 0);
			BackButton.transform.localPosition = new Vector3(229, 70, 0);
		}
		AVDebug.Log("Finished Show");
	}
	
	public override void Hide()
	{
		m_ShowingGlint = false;
		base.Hide();
	}
	
	private void ResetAnimationTransforms()
	{
		// Buttons start 240 units below and tabs start at the offscreen x, so AnimatedShow can
		// tween them in.
		ButtonParentObject.transform.localPosition = new Vector3(0f, -240f, 0f);
		
		TabA.ParentObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
		TabB.ParentObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
		TabC.ParentObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
		TabD.ParentObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
		TabE.ParentObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
	}
	
	/// <summary>
	/// Tabs slide in from A to E, 0.04 seconds apart. The flag clears only after the last tab's
	/// full tween time has passed.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		AnimatingMenu = true;
		
		ResetAnimationTransforms();
		
		AVUtility.TweenPositionEaseInOut(TabA.ParentObject, TWEEN_POSITION_TIME, new Vector3(TabAX, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabB.ParentObject, TWEEN_POSITION_TIME, new Vector3(TabBX, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabC.ParentObject, TWEEN_POSITION_TIME, new Vector3(TabCX, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabD.ParentObject, TWEEN_POSITION_TIME, new Vector3(TabDX, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabE.ParentObject, TWEEN_POSITION_TIME, new Vector3(TabEX, 0f, 0f));
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, 0f, 0f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		AnimatingMenu = false;
	}
	
	/// <summary>
	/// Runs AnimatedShow in reverse: the buttons and tab E leave first and A leaves last. The
	/// finish action runs once A's tween time has passed.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		AnimatingMenu = true;
		
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, -240f, 0f));
		
		AVUtility.TweenPositionEaseInOut(TabE.ParentObject, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabD.ParentObject, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabC.ParentObject, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabB.ParentObject, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		yield return new WaitForSeconds(0.04f);
		
		AVUtility.TweenPositionEaseInOut(TabA.ParentObject, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		finishAction.Invoke();
		AnimatingMenu = false;
	}
	
	private IEnumerator ShowGlint()
	{
		// Random.Range on ints excludes the maximum, so offsets run from -25 to 24. Dividing by
		// the parent's scale keeps the offset and target size the same in the grandparent's units,
		// whatever the parent's scale.
		Vector3 parentScale = GlintSprite.transform.parent.localScale;
		GlintSprite.transform.localPosition = new Vector3(UnityEngine.Random.Range(-25, 25) / parentScale.x, UnityEngine.Random.Range(-25, 25) / parentScale.y, 0f);
		GlintSprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		GlintSprite.transform.localRotation = Quaternion.identity;
		TweenScale.Begin(GlintSprite.gameObject, 0.5f, new Vector3(29f / parentScale.x, 61f / parentScale.y, 1f));
		
		float rot = 0f;
		
		bool downScale = false;
		// Spins 360 degrees per second, so a full turn takes about one second. The shrink starts
		// at the half turn, and the angle is clamped so the spin ends at exactly 360.
		while (rot < 360f)
		{
			rot += 360f * Time.deltaTime;
			
			if (rot >= 180f && !downScale)
			{
				downScale = true;
				TweenScale.Begin(GlintSprite.gameObject, 0.5f, new Vector3(0.01f, 0.01f, 0.01f));
			}
			
			if (rot > 360f)
			{
				rot = 360f;
			}
			
			GlintSprite.transform.localRotation = Quaternion.Euler(0f, 0f, rot);
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Shows either the coloured word or the return-tomorrow reward. Past the fifth day, the
	/// preview index wraps to 0 when RESET_STREAK_ON_COMPLETE is set and otherwise stays at 4. With
	/// 5 days completed and the reset on, Rewards[0] and the icon mission-coin1-big are shown.
	/// </summary>
	private void UpdateLetters()
	{
		if (DailyTaskManager.Manager.WordAvailable)
		{
			LettersLabel.gameObject.SetActive(true);
			ReturnTomorrowParentObject.SetActive(false);
			ConstructWord();
		}
		else
		{
			LettersLabel.gameObject.SetActive(false);
			ReturnTomorrowParentObject.SetActive(true);
			int dayIndex = DailyTaskManager.Manager.GetDaysCompleted();
			if (DailyTaskManager.RESET_STREAK_ON_COMPLETE)
			{
				if (dayIndex >= 5)
				{
					dayIndex = 0;
				}
			}
			else
			{
				if (dayIndex >= 5)
				{
					dayIndex = 4;
				}
			}
			
			ReturnTomorrowAmountLabel.text = DailyTaskManager.Rewards[dayIndex].ToString("N0");
			ReturnTomorrowIconSprite.spriteName = "mission-coin" + (dayIndex + 1) + "-big";
			ReturnTomorrowIconSprite.MakePixelPerfect();
			
			// The glint follows the reward icon here, but UpdateTabs runs after this and moves it
			// again to any tab still due today.
			GlintSprite.transform.parent = ReturnTomorrowRewardSprite.transform.parent;
		}
	}
	
	/// <summary>
	/// Tab k, counting from 0, is complete when more than k days are complete, and it reads TODAY
	/// if k is the current streak day. Otherwise the current day's tab is due today and receives
	/// the glint, and the other tabs show their day number. With 2 days complete and current day 2,
	/// A and B read DAY 1 and DAY 2, C is today's tab, and D and E wait.
	/// </summary>
	private void UpdateTabs()
	{
		int daysComplete = DailyTaskManager.Manager.GetDaysCompleted();
		int currentDayIntoStreak = DailyTaskManager.Manager.GetCurrentDayIntoStreak();
		
		if (daysComplete > 0)
		{
			TabA.SetAsComplete((currentDayIntoStreak == 0) ? "TODAY" : "DAY 1");
		}
		else
		{
			// Tab A becomes today's tab whenever no day is complete, without checking the current
			// streak day.
			TabA.SetAsTodayIncomplete();
			GlintSprite.transform.parent = TabA.IconSprite.transform.parent;
		}
		
		if (daysComplete > 1)
		{
			TabB.SetAsComplete((currentDayIntoStreak == 1) ? "TODAY" : "DAY 2");
		}
		else if (currentDayIntoStreak == 1)
		{
			TabB.SetAsTodayIncomplete();
			GlintSprite.transform.parent = TabB.IconSprite.transform.parent;
		}
		else
		{
			TabB.SetAsIncomplete("DAY 2");
		}
		
		if (daysComplete > 2)
		{
			TabC.SetAsComplete((currentDayIntoStreak == 2) ? "TODAY" : "DAY 3");
		}
		else if (currentDayIntoStreak == 2)
		{
			TabC.SetAsTodayIncomplete();
			GlintSprite.transform.parent = TabC.IconSprite.transform.parent;
		}
		else
		{
			TabC.SetAsIncomplete("DAY 3");
		}
		
		if (daysComplete > 3)
		{
			TabD.SetAsComplete((currentDayIntoStreak == 3) ? "TODAY" : "DAY 4");
		}
		else if (currentDayIntoStreak == 3)
		{
			TabD.SetAsTodayIncomplete();
			GlintSprite.transform.parent = TabD.IconSprite.transform.parent;
		}
		else
		{
			TabD.SetAsIncomplete("DAY 4");
		}
		
		if (daysComplete > 4)
		{
			TabE.SetAsComplete((currentDayIntoStreak == 4) ? "TODAY" : "DAY 5");
		}
		else if (currentDayIntoStreak == 4)
		{
			TabE.SetAsTodayIncomplete();
			GlintSprite.transform.parent = TabE.IconSprite.transform.parent;
		}
		else
		{
			TabE.SetAsIncomplete("DAY 5");
		}
	}
	
	/// <summary>
	/// Builds NGUI colour-tag text: one yellow tag before the first collected letter and one grey
	/// tag before the first uncollected one. For HEART with 2 letters collected, the text is
	/// [FFBA00]HE[555555]ART; with 0 collected, only the grey tag appears.
	/// </summary>
	private void ConstructWord()
	{
		string word = DailyTaskManager.Manager.GetCurrentWord().ToUpper();
		string newLabel = string.Empty;
		
		bool yellowOpen = false;
		bool greyOpen = false;
		
		for (int i = 0; i < word.Length; ++i)
		{
			if (i < DailyTaskManager.Manager.GetNumLettersCollected())
			{
				if (!yellowOpen)
				{
					yellowOpen = true;
					newLabel += "[FFBA00]";
				}
			}
			else if (!greyOpen)
			{
				greyOpen = true;
				newLabel += "[555555]";
			}
			
			newLabel += word[i];
		}
		
		LettersLabel.text = newLabel;
	}
	
	private void BackButtonOnClick( System.Object sender, EventArgs e )
	{
		// Ignored while a slide is running, so the menu cannot be popped twice.
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuBack();
			StartCoroutine( AnimatedHide(() => { NMenuManager.Manager.PopMenu(); }) );
		}
	}
	
	public override void OnBackButtonPressed()
	{
		// The hardware back button follows the same path as the on-screen button; the handler
		// ignores its arguments.
		BackButtonOnClick(null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Daily Task");
	}
}
