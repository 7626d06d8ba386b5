using UnityEngine;
using System;

public class MenuAchievements : IMenu
{
	public ButtonEventHandler BackButton;
	
	public UILabel AchievementsListLabel;
	
	void Start()
	{
		BackButton.onTouchUpInside += BackButtonOnClick;
	}
	
	public override void Show()
	{
		base.Show();
		
		string list = string.Empty;
		foreach (AchievementData.Achievement a in AchievementData.Achievements)
		{
			list += a.Title + ": " + a.Description + " " + Mathf.Min(a.Progress, a.Goal).ToString("N0") + " / " + a.Goal.ToString("N0") + Environment.NewLine;
		}
		AchievementsListLabel.text = list;
	}
	
	private void BackButtonOnClick(System.Object sender, System.EventArgs e)
	{
		AudioManager.PlayMenuBack();
		NMenuManager.Manager.PopMenu();
	}
	
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Achievements");
	}
}
