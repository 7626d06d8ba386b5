/*
 * Prize wall menu whose buttons open the mystery prize menu, buy a mystery box, or close. A
 * purchase opens the mystery box only when the manager reports enough gold for 750. Closing or
 * pressing back pops the menu at once through AnimatedHide.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuMysteryPrize : IMenu
{
	public GameObject ScaleParent;
	
    public ButtonEventHandler closeScreen;
    public ButtonEventHandler openPopup;
    public ButtonEventHandler buyToken;
	
	// Use this for initialization
	void Start () 
	{
		closeScreen.onTouchUpInside += CloseClick;
		openPopup.onTouchUpInside += OpenMenuClick;
		buyToken.onTouchUpInside += BuyTokenClick;
	}
	
	void BuyTokenClick(object sender, EventArgs e)
	{
		GoogleAnalytics.Instance.LogEvent("PrizeWall", "Pressed Buy", string.Empty, 0L);
		
        // Any other purchase result leaves this menu showing without opening the box.
        if (NMenuManager.Manager.CanSpendAmountAndPurchase(750) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
        {
            NMenuManager.Manager.DisplayMysteryBox();
        }
	}
	
    void OpenMenuClick(object sender, EventArgs e)
    {
        NMenuManager.Manager.DisplayMysteryPrizeMenu();
    }
	
	void CloseClick(object sender, EventArgs e)
	{
		StartCoroutine(AnimatedHide(() =>
		{
            NMenuManager.Manager.PopMenu();
		}));
	}
	
	public override void Show()
	{
		
		base.Show();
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
		finishAction();
		
		yield break;
	}
	
	private void BackButtonOnClick(object sender, System.EventArgs e)
    {
		AudioManager.PlayMenuBack();
        this.StartCoroutine(this.AnimatedHide(new System.Action(() =>
        {
            NMenuManager.Manager.PopMenu();
        })));
    }   
	
	/// <summary>
	/// The hardware back press takes the same path as the back button, passing no sender, and plays
	/// the menu-back sound before popping.
	/// </summary>
	public override void OnBackButtonPressed()
    {
        this.BackButtonOnClick(null, null);
    }
	
	public override string ToString()
	{
		return string.Format("Menu Prizes");
	}
}
