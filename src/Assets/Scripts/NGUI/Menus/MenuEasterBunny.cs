/*
 * Start wires the close and buy buttons and replaces the Easter purchase's OnBought with this
 * menu's handler. Show loads the day data, saves it when CheckNumberOfDaysCompleted returns true,
 * and redraws before showing. UpdateDays shows one stamp per completed day and the days left,
 * never below 0. Once 7 days are done it hides the buy button, shows the unlocked label and sets
 * the costume's unlock flag. A bought purchase is recorded, saved and redrawn, and close or back
 * pops the menu.
 */
using UnityEngine;
using System;

public class MenuEasterBunny : IMenu
{
	public ButtonEventHandler CloseButtonHandler;
	public ButtonEventHandler BuyNowButtonHandler;
	
	public GameObject[] DayStamps;
	
	public UILabel DaysRemainingLabel;
	public UILabel UnlockedCostumeLabel;
	
	private void Start()
	{
		CloseButtonHandler.onTouchUpInside += OnCloseButtonPressed;
		BuyNowButtonHandler.onTouchUpInside += OnBuyNowButtonPressed;
		
		AVInAppUnity.Easter7DaysPurchase.OnBought = OnBuyNowPurchaseBought;
	}
	
	public override void Show()
	{
		EasterBunnyDaysData.LoadData();
		if (EasterBunnyDaysData.CheckNumberOfDaysCompleted())
		{
			EasterBunnyDaysData.SaveData();
		}
		UpdateDays();
		base.Show();
	}
	
	private void UpdateDays()
	{
		for (int i = 0; i < DayStamps.Length; ++i)
		{
			DayStamps[i].SetActive(i < EasterBunnyDaysData.NumberDaysCompleted);
		}
		
		DaysRemainingLabel.text = Mathf.Max(0, (7 - EasterBunnyDaysData.NumberDaysCompleted)).ToString();
		
		bool completed = EasterBunnyDaysData.NumberDaysCompleted >= 7;
		BuyNowButtonHandler.gameObject.SetActive(!completed);
		UnlockedCostumeLabel.gameObject.SetActive(completed);
		if (completed)
		{
			PlayerData.SkinEasterBunnyUnlocked = 1;
		}
	}
	
	private void OnBuyNowButtonPressed(System.Object sender, EventArgs e)
	{
		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Easter7DaysPurchase);
	}
	
	private void OnBuyNowPurchaseBought()
	{
		EasterBunnyDaysData.PurchaseMade();
		EasterBunnyDaysData.SaveData();
		UpdateDays();
	}
	
	private void OnCloseButtonPressed(System.Object sender, EventArgs e)
	{
		OnBackButtonPressed();
	}
	
	public override void OnBackButtonPressed()
	{
		NMenuManager.Manager.PopMenu();
	}
	
	public override string ToString()
	{
		return string.Format("7 Days of Easter");
	}
}
