/*
 * Counts collectables in the saved preference CollectablesFound, which is 0 when unset, and saves
 * after each AddCollectable. Show writes found over total, e.g. "3 / 25" with the default total.
 * HasUnlocked is true once the count reaches the total.
 */
using UnityEngine;

public class MenuCollectables : MenuInfoPanel
{
	public static bool isCollectablesActive = false;
	
	public int collectablesAmount = 25;
	
	public UILabel AmountLabel;
	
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
	
	public override string ToString()
	{
		return string.Format("Collectables");
	}
}
