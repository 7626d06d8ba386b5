/*
 * On Show, lists each achievement's title, description and progress against its goal. Progress is
 * capped at the goal, so 120 of 100 shows "100 / 100".
 */
using UnityEngine;
using System;

public class MenuAchievements : MenuInfoPanel
{
	public UILabel AchievementsListLabel;
	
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
	
	public override string ToString()
	{
		return string.Format("Achievements");
	}
}
