/*
 * Shows a popup that promotes one costume, chosen by costumeID. It shows the costume's coin price,
 * and either a buy button or an equip button depending on whether the costume is locked. A third
 * button opens or promotes a partner app. Each button handler runs its work through AnimatedHide
 * and usually finishes by popping the menu through NMenuManager. When the application pause state
 * changes and the promoted Android app is found installed, the costume is unlocked, so a player
 * who returns after installing gets the reward.
 */
using UnityEngine;
using System.Collections;

public class MenuPromotion : IMenu
{
	public GameObject ScaleParent;
	public DynamicAds houseAdMenu;
	
	public GameObject coinButton;
	public GameObject equipButton;
	
	public UILabel characterPrice;
	
	/// <summary>
	/// The ID goes through GetCharacterEnum before every price, data or lock lookup. GiveCostume
	/// and ButtonPromotionOnClick read it from the promo menu held by NMenuManager, not from this
	/// field.
	/// </summary>
	public int costumeID;

	public bool isSpecialEnabled;
	
	public MenuCostume menuCostume;
	
	public ButtonEventHandler ButtonBuyCharacter;
	public ButtonEventHandler ButtonLater;
	public ButtonEventHandler ButtonPromotionButton;
	
	private void Start()
	{
		ButtonBuyCharacter.onTouchUpInside += new BtnEventHandle(ButtonBuyOnClick); 
		ButtonLater.onTouchUpInside += new BtnEventHandle(ButtonLaterOnClick);
		ButtonPromotionButton.onTouchUpInside += new BtnEventHandle(ButtonPromotionOnClick);

		// "N0" formats with group separators and no decimals, e.g. 25000 becomes "25,000" in an
		// English culture. The label is set once in Start, so a costumeID changed later does not
		// update it.
		characterPrice.text = menuCostume.Characters.GetPriceForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID)).ToString("N0");
	}

	void OnApplicationPause (bool pauseStatus) 
	{
		// pauseStatus is ignored, so this check runs on both pause and resume.
		if(AVAndroidInterface.AppUtility.CheckIfAppInstalled(houseAdMenu.appPromoPackage))
		{
			GiveCostume();
		}
	}

	void OnEnable()
	{
		// Runs on every activation, so the ad data and the character order are rebuilt each time
		// the menu opens.
		houseAdMenu.Start();
		menuCostume.InitOrderedChars();
	}

	//Buy
	void ButtonBuyOnClick(System.Object sender, System.EventArgs e)
	{
		StartCoroutine(AnimatedHide(() =>
		{
			// The lookup runs inside the action, so the lock state is read when the button is
			// clicked.
			var characterData = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID));
			
			if(menuCostume.Characters.IsCharacterLocked(characterData.characterName))
			{
				// Only HAS_ENOUGH_GOLD leads to an unlock. Any other result leaves the menu open
				// and does nothing here.
				if (NMenuManager.Manager.CanSpendAmountAndPurchase(menuCostume.Characters.GetPriceForPrefab(characterData.characterName)) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
				{
					Flurry.TrackEvent("PromotionBuyCoinPressed");
					GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Promotion Costume", "Promo");
					
					menuCostume.Characters.UnlockSkinAndSelect(characterData.characterName);
					menuCostume.DetectCurrentSkinForCharacterSelect();
					// The buttons are hidden and then one is shown again from the fresh lock
					// state, so equip appears once the unlock takes effect. The menu stays open,
					// unlike the equip branch.
					coinButton.SetActive(false);
					equipButton.SetActive(false);
					if(menuCostume.Characters.IsCharacterLocked(characterData.characterName))
					{
						coinButton.SetActive(true);
					}
					else
					{
						equipButton.SetActive(true);
					}
				}
			}
			else
			{
				Flurry.TrackEvent("CharacterEquip", characterData.Name, "Costume");
				GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Equipped Costume", characterData.Name);
				menuCostume.Characters.UpdateSkinForSelectedPrefab(characterData.characterName);
				menuCostume.DetectCurrentSkinForCharacterSelect();
				NMenuManager.Manager.PopMenu();
			}
		}));
	}

	//Later
	void ButtonLaterOnClick(System.Object sender, System.EventArgs e)
	{
		StartCoroutine(AnimatedHide(() => {
			NMenuManager.Manager.PopMenu();
		}));
	}
	
	void GiveCostume()
	{
		// This local shadows the field and takes the costume menu from NMenuManager, so the method
		// depends only on the manager's menus.
		var menuCostume = NMenuManager.Manager.GetCostumeMenu();
			
		var characterData = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(NMenuManager.Manager.GetPromoMenu().costumeID));
		// Unlocking only while locked stops repeated pause events from re-selecting the skin.
		if(menuCostume.Characters.IsCharacterLocked(characterData.characterName))
		{
			menuCostume.Characters.UnlockSkinAndSelect(characterData.characterName);
			menuCostume.DetectCurrentSkinForCharacterSelect();
		}
	}

	public void ButtonPromotionOnClick(System.Object sender, System.EventArgs e)
	{
		StartCoroutine(AnimatedHide(() => {
			// If the iOS app is installed, it receives the costume ID and is opened. Otherwise the
			// ad URL is opened. The menu is popped in both cases.
			if(AVInAppUnityIOS.CheckIfAppInstalled(houseAdMenu.appIOSName))
			{
			  AVInAppUnityIOS.UnlockChar(NMenuManager.Manager.GetPromoMenu().costumeID.ToString());	
			  AVInAppUnityIOS.OpenGame(houseAdMenu.appIOSName);
			}else{
				Application.OpenURL(houseAdMenu.url);
			}
			NMenuManager.Manager.PopMenu();
		}));
	}
	
	public override void Show()
	{
		base.Show();	
		
		var characterData = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(costumeID));
		// Hiding both buttons first guarantees that exactly one is visible afterwards.
		coinButton.SetActive(false);
		equipButton.SetActive(false);
		if(menuCostume.Characters.IsCharacterLocked(characterData.characterName))
		{
			coinButton.SetActive(true);
		}
		else
		{
			equipButton.SetActive(true);
		}
		StartCoroutine(AnimatedShow());

		AVAdwhirlManager.Instance.HideAdvert();
	}
	
	IEnumerator AnimatedShow()
	{
		// The panel grows from quarter scale to full over 0.75 s with ease in-out.
		ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, new Vector3(1, 1, 1));
		scaleTween.method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.75f);
	}	
	
	/// <summary>
	/// No hide animation runs: StartCoroutine executes this first step at once, so finishAction
	/// runs synchronously before the handler returns.
	/// </summary>
	IEnumerator AnimatedHide(System.Action finishAction)
	{	
		finishAction();
		yield break;
	}
	
	void BackButtonOnClick(System.Object sender, System.EventArgs e)
	{
		ButtonLaterOnClick(sender, e);
	}
	
	public override void OnBackButtonPressed()
	{
		// The hardware back button behaves exactly like the Later button.
		BackButtonOnClick(null, null);
	}
	
	
	public override string ToString()
	{
		return string.Format("Character Advertisement");	
	}

}
