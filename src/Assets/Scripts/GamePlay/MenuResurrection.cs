/*
 * Offers a paid revive after the player dies. The cost is 2 to the power of revives already bought
 * this run, and the player has three seconds to accept. Show sets the tutorial state, cost, labels
 * and m_Showing, then starts AnimatedShow, which starts CountdownMenu. The save path revives for
 * free (first revive with skin 13), spends gems, or offers a gem pack and waits in
 * WaitOnGemsPurchased. m_Showing is shared by the countdown, the purchase wait and the failure
 * handler, so the menu is resolved only once. m_Animating and m_ShowingTutorial block closing.
 */
using UnityEngine;
using System.Collections;

public class MenuResurrection : IMenu
{
	#region Members

	/// <summary>
	/// Countdown length in seconds.
	/// </summary>
	private const float TIME_ALLOWED = 3.0f;
	
	/// <summary>
	/// Recomputed on every Show from BoughtResurrectionsThisRun.
	/// </summary>
	private int resurrectionCost = 1;
	
	/// <summary>
	/// True during the show animation, when BackButtonOnClick does nothing.
	/// </summary>
	private bool m_Animating = false;

	public UILabel GemsRequiredLabel;
	public UILabel GemsRemainingLabel;
	
	public UIFilledSprite CountdownTimerSprite;
	
	public GameObject ScaleParent;
	
	public ButtonEventHandler ButtonSaveMe;

	public ButtonEventHandler ButtonAreaCancel;

	/// <summary>
	/// True from Show until the menu resolves. Coroutines and the purchase-failure handler check it
	/// so they do not act after the menu closes.
	/// </summary>
	private bool m_Showing;
	/// <summary>
	/// While true, the countdown holds its place. This class only ever sets it to false.
	/// </summary>
	private bool m_Paused;
	
	private GamePlayer m_GamePlayer;
	#endregion
	
	#region Setup
	
	private void Start()
	{
		ButtonSaveMe.onTouchUpInside += new BtnEventHandle(ButtonSaveMeOnClick);

		m_GamePlayer = (GamePlayer)FindObjectOfType(typeof(GamePlayer));

		AVInAppUnity.Instance.PurchaseFailedHandle += OnPurchaseFailed;

		ButtonAreaCancel.onTouchUpInside += new BtnEventHandle(ButtonAreaCancelOnClick);
	}

	private void OnPurchaseFailed(AVInAppID id)
	{
		// A failed purchase of any of the four gem packs while the menu is showing closes the menu
		// as if the player declined.
		if (id == AVInAppUnity.GemPurchase1 || 
			id == AVInAppUnity.GemPurchase2 || 
			id == AVInAppUnity.GemPurchase3 ||
			id == AVInAppUnity.GemPurchase4)
		{
			if (m_Showing)
			{ 
			   BackButtonOnClick(null, null);
			}
		}
	}
	
	void ButtonSaveMeOnClick(System.Object sender, System.EventArgs e)
	{
		// Stops the countdown, and any earlier purchase wait, so the timer cannot expire while the
		// player decides.
		StopAllCoroutines();
		
		// Free only for the first revive of the run (cost 1) with skin 13, matching the "FREE"
		// label set in Show.
		if (resurrectionCost == 1 && PlayerData.SkinSelected == 13)
		{
			m_Showing = false;
			GameData.BoughtResurrectionsThisRun++;
			m_GamePlayer.OnMenuResurrect();
			AVAdwhirlManager.Instance.HideAdvert();
			NMenuManager.Manager.PopMenu();
			
			Flurry.TrackEvent("Resurrected", "Arabian Prince Ability (1)", "Cost");
			GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_RESURRECTION, "Free Resurrection", "Arabian Prince Ability (1)");

			if (m_ShowingTutorial)
			{
				PlayerPrefs.SetInt("GemTutorial", 1);
				PlayerPrefs.Save();
				m_ShowingTutorial = false;
			}
		}
		else if (NMenuManager.Manager.CanSpendGemAmountAndPurchase(resurrectionCost) == NMenuManager.PurchaseResult.HAS_ENOUGH_GEMS)
		{
			m_Showing = false;
			GameData.BoughtResurrectionsThisRun++;
			m_GamePlayer.OnMenuResurrect();
			AVAdwhirlManager.Instance.HideAdvert();
			NMenuManager.Manager.PopMenu();
			
			Flurry.TrackEvent("Resurrected", resurrectionCost.ToString(), "Cost");
			GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_RESURRECTION, "Resurrection Cost", "", resurrectionCost);

			if (m_ShowingTutorial)
			{
				PlayerPrefs.SetInt("GemTutorial", 1);
				PlayerPrefs.Save();
				m_ShowingTutorial = false;
				return;
			}
		}
		else
		{
			// In the tutorial, a shortfall only marks the tutorial as seen and returns. The
			// countdown was stopped above.
			if (m_ShowingTutorial)
			{
				PlayerPrefs.SetInt("GemTutorial", 1);
				PlayerPrefs.Save();
				m_ShowingTutorial = false;
				return;
			}
			
			// Started before the dialog, so gems that arrive from a purchase are noticed.
			StartCoroutine(WaitOnGemsPurchased());
			// For example, cost 8 with 3 gems gives gemsNeeded = 5.
			var gemsNeeded = resurrectionCost - PlayerData.Gems;
			AVInAppID purchaseID = null;
			int gemsForPurchase = 0;
			// The checks run from largest to smallest, so the last match picks the smallest pack
			// that covers the need: 5 selects the 30 pack, 200 selects the 450 pack, and 1500 or
			// more selects none.
			if (gemsNeeded < 1500)
			{
				gemsForPurchase = 1500;
				purchaseID = AVInAppUnity.GemPurchase4;
			}
			if (gemsNeeded < 450)
			{
				gemsForPurchase = 450;
				purchaseID = AVInAppUnity.GemPurchase3;
			}
			if (gemsNeeded < 150)
			{
				gemsForPurchase = 150;
				purchaseID = AVInAppUnity.GemPurchase2;
			}
			if (gemsNeeded < 30)
			{
				gemsForPurchase = 30;
				purchaseID = AVInAppUnity.GemPurchase1;
			}
			
			// Fails only when gemsNeeded is 1500 or more. The menu then closes.
			if (purchaseID != null && gemsForPurchase != 0)
			{
				AVMsgBox.Show("NOT ENOUGH GEMS!", "You need an extra " + gemsNeeded.ToString("N0") + " gems to afford this. Do you want to buy " + gemsForPurchase.ToString("N0") + " gems to cover the cost?", AVMsgBoxType.YES_NO,
					delegate(AVMsgBoxResponse response)
					{
						if (response == AVMsgBoxResponse.YES)
						{
							Flurry.TrackEvent("ResBuyGems", gemsNeeded.ToString(), "Cost");
							GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_RESURRECTION, "Ask For Gems", "Requested Purchase", gemsNeeded);
							// The purchase result is handled elsewhere: WaitOnGemsPurchased
							// revives once the gems arrive, and OnPurchaseFailed closes the menu.
							AVInAppUnity.Instance.RequestPurchase(purchaseID);
						}
						else
						{
							Flurry.TrackEvent("ResBuyGemsCancel", gemsNeeded.ToString(), "Cost");
							GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_RESURRECTION, "Ask For Gems", "Cancelled Purchase", gemsNeeded);
							BackButtonOnClick(null, null);
						}
					}
				);
			}
			else
			{
				BackButtonOnClick(null, null);
			}
		}
	}
	
	IEnumerator WaitOnGemsPurchased()
	{
		// The loop waits for other code to raise GemsToSpend to the cost, and gives up as soon as
		// the menu is no longer showing.
		GameData.GemsToSpend = PlayerData.Gems;
		while (resurrectionCost > GameData.GemsToSpend)
		{
			if (!m_Showing)
			{
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		//Wait for this pop window to dismiss before doing the continue action
		while (AVMsgBox.IsShowingDialog())
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Checked again because the menu may have closed while the dialog was open. On this path
		// the gems are deducted here directly.
		if (m_Showing)
		{
			PlayerData.Gems -= resurrectionCost;
			GameData.GemsToSpend = PlayerData.Gems;
			m_Showing = false;
			GameData.BoughtResurrectionsThisRun++;
			m_GamePlayer.OnMenuResurrect();
			AVAdwhirlManager.Instance.HideAdvert();
			NMenuManager.Manager.PopMenu();
		}
	}
	
	#endregion


	public override void Show()
	{
		base.Show();
		AVAdwhirlManager.Instance.ShowAdvertAtBase(AVAdwhirlManager.BannerAdSlot.MainMenu);
		// The "GemTutorial" key is set only when the save button is pressed, so every Show until
		// then repeats the tutorial and the 5-gem gift.
		if (PlayerPrefs.GetInt("GemTutorial", 0) == 0)
		{
			m_ShowingTutorial = true;
			TutorialParent.SetActive(true);
			PlayerData.Gems += 5;
			GameData.GemsToSpend = PlayerData.Gems;
		}
		else
		{
			m_ShowingTutorial = false;
			TutorialParent.SetActive(false);
		}
		
		resurrectionCost = 1;
		// 0 revives bought gives 1, 1 gives 2, 3 gives 8.
		for (int i = 0; i < GameData.BoughtResurrectionsThisRun; i++)
		{
			resurrectionCost *= 2;
		}
		
		if (resurrectionCost == 1 && PlayerData.SkinSelected == 13)
		{
			GemsRequiredLabel.text = "FREE";
		}
		else
		{
			GemsRequiredLabel.text = resurrectionCost.ToString("N0");
		}
		
		GemsRemainingLabel.text = PlayerData.Gems.ToString("N0");
		
		m_Paused = false;
		m_Showing = true;
		
		StartCoroutine(AnimatedShow());
	}
	
	IEnumerator AnimatedShow()
	{
		m_Animating = true;
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.3f, new Vector3(1, 1, 1));
		scaleTween.method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.3f);
		
		// The countdown starts only after the 0.3 s scale-in has finished.
		StartCoroutine(CountdownMenu());
		
		m_Animating = false;
	}
	
	IEnumerator CountdownMenu()
	{
		// With no countdown in the tutorial, and back blocked by m_ShowingTutorial, the menu waits
		// for the save button.
		if (m_ShowingTutorial)
		{
			yield break;
		}
		
		float timeInCountdown = 0.0f;
		while (timeInCountdown < TIME_ALLOWED)
		{
			if (!m_Paused)
			{
				timeInCountdown += Time.deltaTime;
				// The fill drops from 1 to 0, e.g. 1.5 s elapsed gives 1 - 1.5/3 = 0.5.
				CountdownTimerSprite.fillAmount = 1 - (timeInCountdown / TIME_ALLOWED);
			}
			yield return new WaitForEndOfFrame();
		}
		
		// When time runs out and the menu is still showing, it closes exactly as if back were
		// pressed.
		if (m_Showing)
		{
			BackButtonOnClick(null, null);
		}
	}
	
	IEnumerator AnimatedHide(System.Action finishAction)
	{
		m_Animating = true;
		finishAction();
		m_Animating = false;
		yield break;
	}
	
	void BackButtonOnClick(System.Object sender, System.EventArgs e)
	{
		// Ignored during the show animation and in the tutorial. StopAllCoroutines also cancels
		// the countdown and any purchase wait.
		if (!m_Animating && !m_ShowingTutorial)
		{
			StopAllCoroutines();
			m_Showing = false;
			
			AudioManager.PlayMenuBack();
			
			StartCoroutine(AnimatedHide(
					() => {
						// The menu is popped before the death menu is opened.
						NMenuManager.Manager.PopMenu();
						m_GamePlayer.SendToDeathMenu();
					}));
		}
	}

	public override void OnBackButtonPressed()
	{ 
	   BackButtonOnClick(null, null);
	}
	
	public void ButtonAreaCancelOnClick(System.Object sender, System.EventArgs e)
	{ 
	   BackButtonOnClick(null, null);
	}
	
	public override string ToString()
	{
		return string.Format("Resurrection");	
	}

	/// <summary>
	/// Toggled in Show according to whether the tutorial is active.
	/// </summary>
	public GameObject TutorialParent;
	
	private bool m_ShowingTutorial;
}
