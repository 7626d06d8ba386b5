/*
 * Shows mission and achievement progress with Back, Achievements and Play buttons. Each handler
 * ignores clicks while this menu's slide or the menu manager's mission tab animation is running.
 * AnimatedHide slides the buttons down, waits for the manager to hide the mission tabs, then runs
 * the chosen navigation. Opening the menu clears the new-mission flag behind the main menu's
 * alert.
 */
using UnityEngine;
using System.Collections;
using System;

public class MenuMissions : IMenu
{
	public ButtonEventHandler BackButton;
	public ButtonEventHandler AchievementsButton;
	public ButtonEventHandler PlayButton;
	
	public GameObject ButtonParentObject;
	
	/// <summary>
	/// Set for the length of AnimatedShow and AnimatedHide.
	/// </summary>
	private bool m_Animating = false;
	
	public UILabel AchievementsLabel;
	public UILabel MissionLabel;
	public UILabel TotalMultiplierLabel;
	
	void Start()
	{
		BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += new BtnEventHandle(BackButtonOnClick);
		AchievementsButton.GetComponent<ButtonEventHandler>().onTouchUpInside += new BtnEventHandle(AchievementsButtonOnClick);
		PlayButton.GetComponent<ButtonEventHandler>().onTouchUpInside += new BtnEventHandle(PlayButtonOnClick);
	}
	
	public override void Show()
	{
		base.Show();
		
		UpdateAllMissionTabs();
		StartCoroutine(AnimatedShow());
		
		PlayerData.ShowingNewMissionTag = false;
	}
	
	/// <summary>
	/// Places the button row at y -240, off screen, and slides it up to the origin over
	/// TWEEN_POSITION_TIME.
	/// </summary>
	IEnumerator AnimatedShow()
	{
		m_Animating = true;
		
		ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
		
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0, 0, 0));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		m_Animating = false;
	}
	
	IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));
		
		// Instead of waiting a fixed time, this yields on the manager's tab-hiding coroutine, so
		// finishAction runs only after that coroutine ends.
		yield return StartCoroutine(NMenuManager.Manager.AnimateHideMissionTabs());
		
		finishAction();
		
		m_Animating = false;
	}
	
	public void UpdateAllMissionTabs()
	{
		// "N0" adds group separators and drops decimals, e.g. 1234 shows as "1,234" in an English
		// culture.
		AchievementsLabel.text = AchievementData.CompletedAchievements().ToString("N0");
		MissionLabel.text = Mission.CurrentMissionIndex.ToString("N0");
		// The multiplier is the sum of the two counts, e.g. 12 achievements at mission index 5
		// gives "x17".
		TotalMultiplierLabel.text = "x" + (AchievementData.CompletedAchievements() + Mission.CurrentMissionIndex).ToString("N0");
	}
	
	
	private void PlayButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!NMenuManager.Manager.MissionsAnimating && !m_Animating)
		{
			Flurry.TrackEvent("PlayGame", "Missions", "Location");
			Flurry.TrackEvent("MissionNav", "Play", "Button");
			
			AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
			
			// Pops this menu first, then starts the game.
			StartCoroutine(AnimatedHide(delegate { NMenuManager.Manager.PopMenu(); NMenuManager.Manager.PlayGame(); }));
		}
	}
	
	private void AchievementsButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!NMenuManager.Manager.MissionsAnimating && !m_Animating)
		{
			Flurry.TrackEvent("MissionNav", "Achievements", "Button");
			
			AudioManager.PlayMenuForward();
			
			StartCoroutine(AnimatedHide(delegate {
				NMenuManager.Manager.DisplayAchievementsMenu();
			}));
		}
	}
		
	private void BackButtonOnClick(System.Object sender, System.EventArgs e)
	{
		if (!NMenuManager.Manager.MissionsAnimating && !m_Animating)
		{
			Flurry.TrackEvent("MissionNav", "Back", "Button");
			
			AudioManager.PlayMenuBack();
			
			StartCoroutine(AnimatedHide(delegate { NMenuManager.Manager.PopMenu(); }));
		}
	}
	
	public override void OnBackButtonPressed()
	{
		// The device back button reuses the on-screen Back handler, which ignores its sender and
		// arguments.
		BackButtonOnClick(null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Missions");
	}
}
