using UnityEngine;
using System;

public class MenuCollectables : IMenu
{
	public static bool isCollectablesActive = false;
	
	public int collectablesAmount = 25;
	
	public ButtonEventHandler BackButton;
	
	public UILabel AmountLabel;
	
	void Start()
	{
		BackButton.onTouchUpInside += BackButtonOnClick;
	}
	
	public override void Show()
	{
		base.Show();
		
		AmountLabel.text = GetAmountString();
	}
	
	public void AddCollectable()
	{
		PlayerPrefs.SetInt("CollectablesFound", GetCollectablesFound() + 1);
		PlayerPrefs.Save();
	}
	
	public int GetCollectablesFound()
	{
		return PlayerPrefs.GetInt("CollectablesFound", 0);
	}
	
	public string GetAmountString()
	{
		return GetCollectablesFound().ToString() + " / " + collectablesAmount.ToString();
	}
	
	public bool HasUnlocked()
	{
		return GetCollectablesFound() >= collectablesAmount;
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
		return string.Format("Collectables");
	}
}
