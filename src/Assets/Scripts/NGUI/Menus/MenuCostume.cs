/*
 * Runs a costume carousel. The selected character stands large in the centre, with smaller
 * neighbours on either side. Arrow buttons, arrow keys and swipes step the selection through a
 * wrapping ring of ordered characters. MoveCurrentSkin is the hub: it rebuilds the visible models,
 * slides them with CycleCharacters unless forceStop is set, advances CurrentSelectedOrderSkin, and
 * then fills the name, description, buy button and selection dots for the centre character. The
 * buy button reads the same index to buy with gold, open a promotion or timed-offer menu, show a
 * message, or equip an owned costume, and it then redraws through
 * DetectCurrentSkinForCharacterSelect. Start must run before any movement, because it fills
 * OrderedCharacters and builds the dots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class MenuCostume : IMenu
{
	/// <summary>
	/// Carousel layout: every model sits at this y. The side slots sit CharacterSelectDistance left
	/// or right of centre. The centre model uses the large scale and the side models the small one,
	/// while a model entering or leaving shrinks to 0.01.
	/// </summary>
	private const float CharacterSelectHeight = -150f;
	private const float CharacterSelectDistance = 190f;
	private const float CharacterSelectLargeSize = 1.0f;
	private const float CharacterSelectSmallSize = 0.35f;
	
	#region Variables and References

	public GameObject BottomButtonParent;
	public GameObject PanelParent;
	public GameObject MoneyParent;

	public ButtonEventHandler BackButtonHandler;
	public ButtonEventHandler LeftArrowHandler;
	public ButtonEventHandler RightArrowHandler;
	public ButtonEventHandler BuyButtonHandler;
	public ButtonEventHandler MoreGamesHandler;
	
	/// <summary>
	/// True while a show or hide slide is running. AnimatedHide does nothing while it is set, so a
	/// back press during either slide is dropped and PopMenu is not called.
	/// </summary>
	private bool m_Animating = false;
	
	public UILabel NameLabel;
	public UILabel DescLabel;
	public UILabel ButtonLabel;
	public UILabel CoinLabel;
	public UILabel ResourcesPackLabel;
	public UISprite BuyButtonSprite;
	
	public Transform CharacterParent;
	
	public DayPromoData dayPromoData;
	public MenuDayPromo footballMenu;
	
	public DayPromoData dayPromoIndiaData;
	public MenuDayPromo indiaMenu;
	public GranRunCharacters Characters;
	/// <summary>
	/// Ring of characters in carousel order, cached from Characters. CurrentSelectedOrderSkin, the
	/// dot indices and the carousel slots all index this array.
	/// </summary>
	private GranRunCharacters.CharacterData[] OrderedCharacters;

	/// <summary>
	/// Index into OrderedCharacters of the centre character. Each sliding move wraps it through
	/// RoundSkinIndex.
	/// </summary>
	public int CurrentSelectedOrderSkin = 0;

	#endregion

	#region Initialisation
	
	/// <summary>
	/// OrderedCharacters is filled before InitializeSelectionDots, because the number of dots is
	/// taken from its length. The store OnBought handlers are attached here once and are never
	/// removed in this class.
	/// </summary>
	public void Start()
	{
		this.BackButtonHandler.onTouchUpInside += OnBackButtonPress;
		this.LeftArrowHandler.onTouchUpInside += OnLeftArrowPress;
		this.RightArrowHandler.onTouchUpInside += OnRightArrowPress;
		this.BuyButtonHandler.onTouchUpInside += OnBuyButtonPress;
		this.MoreGamesHandler.onTouchUpInside += OnMoreGamesPress;
		
		OrderedCharacters = Characters.GetOrderedCharacters();
		
		InitializeSelectionDots();
		
		// Bought Purchases
		AVInAppUnity.Football7DaysPurchase.OnBought += OnBuyNowPurchaseBought;
		AVInAppUnity.India7DaysPurchase.OnBought += OnBuyNowPurchaseBoughtIndia;
		AVInAppUnity.SkeletonPurchase.OnBought += OnBuyNowPurchaseBoughtSkeleton;
	}
	
	/// <summary>
	/// Acts on the costume menu returned by the manager rather than on this instance, and redraws
	/// that menu in place with no slide.
	/// </summary>
	private void OnBuyNowPurchaseBoughtSkeleton()
	{
		// track the event
		GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Buy Skeleton Success", string.Empty );
		
		var costumeMenu = NMenuManager.Manager.GetCostumeMenu();
		
		// only unlock a costume if it's locked, we don't want to change our selected ones
		if( costumeMenu.Characters.IsCharacterLocked( GranRunCharacters.CharacterNames.Skeleton ) )
		{				
			// unlock and equip the pressed costume
			costumeMenu.Characters.UnlockSkinAndSelect( GranRunCharacters.CharacterNames.Skeleton );
			
			// force detect the skin
			costumeMenu.DetectCurrentSkinForCharacterSelect();
		}		
	}
	
	
	/// <summary>
	/// The India promo data is marked and saved before the India promo menu unlocks its character.
	/// The football handler below does the same for the football promo.
	/// </summary>
	private void OnBuyNowPurchaseBoughtIndia()
	{
		// track the event
		GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Buy Slumboy Success", string.Empty );

		// Purchase has been made,
		dayPromoIndiaData.PurchaseMade();
		dayPromoIndiaData.SaveData();
		// Unlock the costume
		indiaMenu.UnlockCharacter();
	}
	
	private void OnBuyNowPurchaseBought()
	{
		// track the event
		GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Buy Football Success", string.Empty );

		// Purchase has been made,
		dayPromoData.PurchaseMade();
		dayPromoData.SaveData();
		// Unlock the costume
		footballMenu.UnlockCharacter();
	} 
	
	/// <summary>
	/// Refreshes the cached ring from Characters without rebuilding the selection dots or changing
	/// CurrentSelectedOrderSkin.
	/// </summary>
	public void InitOrderedChars()
	{
		OrderedCharacters = Characters.GetOrderedCharacters();
	}
	
	public GranRunCharacters.CharacterData[] GetOrderedCharacters()
	{
		return OrderedCharacters;
	}

	/// <summary>
	/// One dot per character. Element 0 must exist already, because it is the template that the
	/// clones copy, along with its parent and scale.
	/// </summary>
	public List<UISprite> SelectionDots = new List<UISprite>();
	public UIGrid SelectionDotGrid;
	private void InitializeSelectionDots()
	{
		// Clones the template until there is one dot per character; for example, 12 characters and
		// 1 dot give 11 clones. Surplus dots are never removed.
		for (int i = OrderedCharacters.Length - SelectionDots.Count; i > 0; i--)
		{
			GameObject dot = Instantiate(SelectionDots[0].gameObject) as GameObject;
			dot.transform.parent = SelectionDots[0].transform.parent;
			dot.transform.localScale = SelectionDots[0].transform.localScale;
			SelectionDots.Add(dot.GetComponent<UISprite>());
		}
		
		for (int i = 0; i < SelectionDots.Count; i++)
		{
			// Names become forms like 03Dot and 12Dot, so an alphabetical sort by name keeps the
			// numeric order.
			SelectionDots[i].gameObject.name = (i < 10 ? "0" : string.Empty) + i + "Dot";
		}

		// Shifts the row left by 8.4 per dot to roughly centre it; for example, 12 dots give x =
		// -100.8. Reposition then lays the children out.
		SelectionDotGrid.transform.localPosition = new Vector3(-SelectionDots.Count * 8.4f, -190f, -500f);
		SelectionDotGrid.Reposition();
	}

	private void OnMoreGamesPress(object sender, EventArgs e)
	{
		MenuWebBranding.OpenBox10Link();
	}

	#endregion
	
	#region External Calls

	/// <summary>
	/// Detaching the swipe handler and clearing showing stop both swipes and arrow keys from moving
	/// the hidden carousel.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		
		InputManager.Instance.TouchSwipe -= OnSwipe;
		showing = false;
	}

	/// <summary>
	/// All character models are deactivated first. DetectCurrentSkinForCharacterSelect then
	/// rebuilds the carousel around the stored index with no slide, while AnimatedShow tweens the
	/// panels in. When CompileForKibaWebPortal is set, the more-games and back buttons get fixed
	/// positions.
	/// </summary>
	public override void Show()
	{
		base.Show();

		Characters.Deactivate();
		StartCoroutine(this.AnimatedShow());
		DetectCurrentSkinForCharacterSelect();
		InputManager.Instance.TouchSwipe += OnSwipe;
		showing = true;
		
		if (GameConstants.CompileForKibaWebPortal)
		{
			this.MoreGamesHandler.transform.localPosition = new Vector3(-105f, 70f, -2);
			this.BackButtonHandler.transform.localPosition = new Vector3(229f, 70f, -2);
		}
	}
	
	public override string ToString ()
	{
		return string.Format ("Costumes");
	}
	
	#endregion
	
	#region Event Handlers
	
	/// <summary>
	/// Keys follow the on-screen arrows: the left key steps back (left = false) and the right key
	/// steps forward.
	/// </summary>
	void Update()
	{
		if (showing)
		{
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				MoveCurrentSkin(CurrentSelectedOrderSkin, false, false);
			}
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				MoveCurrentSkin(CurrentSelectedOrderSkin, true, false);
			}
		}
	}
	
	/// <summary>
	/// Swipes are reversed against the keys: a left swipe steps forward to the next index and a
	/// right swipe steps back.
	/// </summary>
	void OnSwipe(object sender, InputManager.Swipe s)
	{
		if (showing)
		{
			if (s == InputManager.Swipe.Left)
			{
				MoveCurrentSkin(CurrentSelectedOrderSkin, true, false);
			}
			if (s == InputManager.Swipe.Right)
			{
				MoveCurrentSkin(CurrentSelectedOrderSkin, false, false);
			}
		}
	}
	
	/// <summary>
	/// Puts both panels at the off-screen positions that AnimatedShow tweens from. These are the
	/// same targets AnimatedHide tweens to.
	/// </summary>
	private void ResetUI()
	{
		// Reset Panel Position
		BottomButtonParent.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
		PanelParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 30f, 0.0f);
	}
	
	/// <summary>
	/// The system back action goes through the same path as the on-screen back button, with null
	/// event arguments.
	/// </summary>
	public override void OnBackButtonPressed ()
	{
		OnBackButtonPress(this, null);
	}
	
	/// <summary>
	/// The menu is popped only in the callback, after the hide slide ends.
	/// </summary>
	private void OnBackButtonPress(object sender, EventArgs e)
	{
		AudioManager.PlayMenuForward();

		StartCoroutine(this.AnimatedHide(() => NMenuManager.Manager.PopMenu()));
	}
	
	private void OnLeftArrowPress(object sender, EventArgs e)
	{
		MoveCurrentSkin(CurrentSelectedOrderSkin, false, false);
	}
	
	private void OnRightArrowPress(object sender, EventArgs e)
	{
		MoveCurrentSkin(CurrentSelectedOrderSkin, true, false);
	}
	
	/// <summary>
	/// Stores m_CurrentTimeStamp as text under a key built from cutOffName by
	/// AVUtility.ScrambleStringFlip. LoadData reads the same key back.
	/// </summary>
	public void SaveData(string cutOffName)
	{
		PlayerPrefs.SetString(AVUtility.ScrambleStringFlip(cutOffName), m_CurrentTimeStamp.ToString());
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// When no value is stored, the timestamp becomes DateTime.MinValue and is written at once, so
	/// later loads find a value. DateTime.Parse reads back the text that SaveData wrote.
	/// </summary>
	public void LoadData(string cutOffName)
	{
		string dateString = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip(cutOffName), string.Empty);
		
		if (dateString != string.Empty)
		{
			m_CurrentTimeStamp = DateTime.Parse(dateString);
		}
		else
		{
			m_CurrentTimeStamp = DateTime.MinValue;
			SaveData(cutOffName);
		}
	}
	
	/// <summary>
	/// Holds the timestamp from the last LoadData. All the special costumes share this one field,
	/// so LoadData must run for the costume in question before IsCostumeDateActive.
	/// </summary>
	private DateTime m_CurrentTimeStamp;
	/// <summary>
	/// True only when today is on or before dateExpire and later than the stored timestamp's day.
	/// With the MinValue default, only the expiry test applies; a timestamp of today makes the
	/// result false until tomorrow.
	/// </summary>
	public bool IsCostumeDateActive(DateTime dateExpire)
	{
		return (DateTime.Now.Date <= dateExpire && DateTime.Now.Date > m_CurrentTimeStamp.Date);
	}
	
	/// <summary>
	/// The branches run as follows. A locked special costume shows a message or a timed-offer menu.
	/// A locked normal costume either opens the promotion menu or is bought with gold. An owned
	/// costume that is not worn is equipped. An owned costume that is already worn does nothing.
	/// </summary>
	private void OnBuyButtonPress(object sender, EventArgs e)
	{
		// Reads the character currently in the centre of the carousel.
		var selectedCharacter = GetOrderedCharacters()[CurrentSelectedOrderSkin];	
		
		if (Characters.IsCharacterLocked(selectedCharacter.characterName))
		{	
			// pressing the buy button, because the costume is locked
			if (Characters.IsSpecialCostume(selectedCharacter.characterName))
			{
				if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.Snowman)
				{					
					AVMsgBox.Show("Special Costume", "This costume is no longer available to earn!");
				}
				else if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.Cupid)
				{
					// Cupid's stored timestamp is loaded before its date check. The Easter branch
					// below works the same way with its own key.
					LoadData("CupidCutoffTimeStamp");
					if (IsCostumeDateActive(MenuMain.cuttoffDateCupid))
					{
						NMenuManager.Manager.Display7DaysLoveMenu();		
					}
					else
					{
						AVMsgBox.Show("Special Costume", "This costume is no longer available to earn!");
					}
				}
				else if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.EasterBunny)
				{
					LoadData("EasterBunnyCutoffTimeStamp");
					if (IsCostumeDateActive(MenuMain.cuttoffDateEasterBunny))
					{
						NMenuManager.Manager.Display7DaysEasterMenu();
					}
					else
					{
						AVMsgBox.Show("Special Costume", "This costume is no longer available to earn!");
					}
				}
				else if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.Footballer)
				{
					// Get Dates Again
					LoadData("FootballCutoffTimeStamp");
					// The timestamp is loaded for its own key, but the message is shown whatever
					// the date is. The Slumboy branch below is the same.
					AVMsgBox.Show("SPECIAL COSTUME", "This costume is exclusive to mobile platforms!");
				}
				else if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.Slumboy)
				{
					// Get Dates Again
					LoadData("IndiaCutoffTimeStamp");
					AVMsgBox.Show("SPECIAL COSTUME", "This costume is exclusive to mobile platforms!");
				}
				else if (
					selectedCharacter.characterName == GranRunCharacters.CharacterNames.Alien ||
					selectedCharacter.characterName == GranRunCharacters.CharacterNames.JudoGirl ||
					selectedCharacter.characterName == GranRunCharacters.CharacterNames.HotDogGuy ||
					selectedCharacter.characterName == GranRunCharacters.CharacterNames.GoKarter
				)
				{
					// These four costumes are unlocked with collected tokens, so pressing buy only
					// explains that more tokens are needed.
					AVMsgBox.Show("Not Enough Objects", "Get More by Collecting or Buying Tokens");
				}
				else if (selectedCharacter.characterName == GranRunCharacters.CharacterNames.Skeleton)
				{					
					AVMsgBox.Show("SPECIAL COSTUME", "This costume is exclusive to mobile platforms!");
					GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Pressed Buy Skeleton", selectedCharacter.Name);
				}
				else
				{
					AVMsgBox.Show("SPECIAL COSTUME", "This costume is exclusive to mobile platforms!");
				}				
			}
			else
			{
				// only allow players to buy the promo costume with special conditions if not buying costumes for special costumes
				if (NMenuManager.Manager.GetPromoMenu().isSpecialEnabled && 
					CurrentSelectedOrderSkin == NMenuManager.Manager.GetPromoMenu().costumeID)
				{
					// Compares the promo's costumeID with CurrentSelectedOrderSkin, so costumeID
					// counts in carousel order, not by character name.
					NMenuManager.Manager.DisplayPromotionMenu();
				}
				else if (NMenuManager.Manager.CanSpendAmountAndPurchase(Characters.GetPriceForPrefab(selectedCharacter.characterName)) == NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
				{
					// track the event in flurry
					Flurry.TrackEvent("CharacterBought", selectedCharacter.Name, "Costume", PlayerData.NumTimesPlayedBracketed, "Total Runs");
					
					// track the event in google
					GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Bought Costume", selectedCharacter.Name);
					
					// unlock and equip the pressed costume
					Characters.UnlockSkinAndSelect(selectedCharacter.characterName);
					
					// force detect the skin
					DetectCurrentSkinForCharacterSelect();
				}
			}
		}
		else if (Characters.GetCharacterEnum(PlayerData.SkinSelected) != selectedCharacter.characterName)
		{
			// track the event in flurry
			Flurry.TrackEvent("CharacterEquip", selectedCharacter.Name, "Costume");
			
			// track the event in google
			GoogleAnalytics.TrackEvent( GoogleAnalytics.CATEGORY_COSTUMESCREEN, "Equipped Costume", selectedCharacter.Name);
			
			// already bought this one so update it for the character
			Characters.UpdateSkinForSelectedPrefab(selectedCharacter.characterName);
			
			// update menu
			DetectCurrentSkinForCharacterSelect();
		}
	}
	
	#endregion

	#region Animations

	/// <summary>
	/// ResetUI runs first so the tween always starts from off screen. m_Animating stays set for
	/// TWEEN_POSITION_TIME, which blocks a hide until the slide-in ends.
	/// </summary>
	private IEnumerator AnimatedShow ()
	{
		ResetUI();
		m_Animating = true;
		
		// Panel tween
		AVUtility.TweenPositionEaseInOut(PanelParent, TWEEN_POSITION_TIME, new Vector3(0f, 30f, 0f));
		AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0f, 0f, 0f));
		
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		
		m_Animating = false;
		yield break;
	}
	
	/// <summary>
	/// finishAction runs only after the slide-out completes, and m_Animating is cleared after it. A
	/// call made while another slide runs exits at once without calling finishAction.
	/// </summary>
	private IEnumerator AnimatedHide (Action finishAction)
	{
		if (m_Animating == false)
		{
			m_Animating = true;
			
			// Panel tween
			AVUtility.TweenPositionEaseInOut(PanelParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 30f, 0f));
			AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));
			
			yield return new WaitForSeconds(TWEEN_POSITION_TIME);
			
			finishAction();
			
			m_Animating = false;
			
		}
		
		yield break;
	}
	
	#endregion

	#region Update Costume information

	/// <summary>
	/// Shows the padlock, the buy button and the coin price. The price is formatted with "N0", so
	/// 12500 becomes 12,500 with the current culture's group separator.
	/// </summary>
	private void SetCostumeAsLockedNormal(int price)
	{
		NGUITools.SetActive(PadlockSprite.gameObject, true);
		NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(MoneyParent, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, false);
		CoinLabel.text = price.ToString("N0");
		ButtonLabel.text = "BUY";
	}
	
	private void SetCostumeAsLockedSpecial(string costumeDescription)
	{
		SetCostumeAsLockedSpecial(costumeDescription, false);
	}
	
	/// <summary>
	/// Shows the padlock and a text note in place of a price, and labels the button LOCKED. isBuy
	/// does not change the result.
	/// </summary>
	private void SetCostumeAsLockedSpecial(string costumeDescription, bool isBuy)
	{
		NGUITools.SetActive(PadlockSprite.gameObject, true);
		NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, true);
		MoneyParent.SetActive(false);
		ButtonLabel.text = "LOCKED";
		ResourcesPackLabel.text = costumeDescription;
	}
	
	/// <summary>
	/// Unlike the other panel setters, this one checks each reference for null before using it.
	/// </summary>
	private void SetCostumeAsEquipped()
	{
		if (PadlockSprite != null)
		{
			NGUITools.SetActive(PadlockSprite.gameObject, false);
		}

		if (BuyButtonSprite != null)
		{
			NGUITools.SetActive(BuyButtonSprite.gameObject, false);
		}

		if (ResourcesPackLabel != null)
		{
			NGUITools.SetActive(ResourcesPackLabel.gameObject, false);
		}

		if (MoneyParent != null)
		{
			MoneyParent.SetActive(false);
		}

		if (ButtonLabel != null)
		{
			ButtonLabel.text = "EQUIPPED";
		}
	}
	
	/// <summary>
	/// Hides the padlock and the price but keeps the button, labelled EQUIP, because the costume is
	/// owned and not worn.
	/// </summary>
	private void SetCostumeAsEquippable()
	{
		NGUITools.SetActive(PadlockSprite.gameObject, false);
		NGUITools.SetActive(BuyButtonSprite.gameObject, true);
		NGUITools.SetActive(ResourcesPackLabel.gameObject, false);
		MoneyParent.SetActive(false);
		ButtonLabel.text = "EQUIP";
	}
	
	#endregion

	#region Character Move

	/// <summary>
	/// Passing forceStop = true redraws the carousel and panel around the current index, without
	/// sliding or changing the index.
	/// </summary>
	public void DetectCurrentSkinForCharacterSelect()
	{
		// detect what skin this from this costumeID, this will setup the menu
		MoveCurrentSkin(CurrentSelectedOrderSkin, true, true);
	}
	
	/// <summary>
	/// skin is an index into OrderedCharacters. It is stored before the redraw so that the panel
	/// and dots use it.
	/// </summary>
	public void ForceSkinSelect(int skin)
	{
		CurrentSelectedOrderSkin = skin;
		MoveCurrentSkin(skin, true, true);
	}
	
	/// <summary>
	/// Exactly one dot, the one at index, gets the filled sprite; an index outside the list leaves
	/// every dot empty.
	/// </summary>
	private void SetSelectionDotsIndex(int index)
	{
		for (int i = 0; i < SelectionDots.Count; i++)
		{
			if (i != index)
			{
				SelectionDots[i].spriteName = "dot-empty";
			}
			else
			{
				SelectionDots[i].spriteName = "dot-filled";
			}
		}
	}
	
	/// <summary>
	/// Makes the centre character the selected skin.
	/// </summary>
	public void UpdateCharacterSkin()
	{
		Characters.UpdateSkinForSelectedPrefab(
			OrderedCharacters[CurrentSelectedOrderSkin].characterName
		);
	}
	
	public void SetCostumeUnlocked()
	{
	}
	
	public void SetCostumePadlocked()
	{
	}
	
	private void SetCostumeLockState(int input)
	{
		if(input == 1)
		{
			SetCostumeUnlocked();
		}
		else
		{
			SetCostumePadlocked();
		}
	}
	
	/// <summary>
	/// Wraps any index into 0..Length-1. With 10 characters, -1 gives 9, -2 gives 8 and 11 gives 1.
	/// OrderedCharacters must not be empty, or neither loop can finish.
	/// </summary>
	private int RoundSkinIndex(int input)
	{
		while (input < 0)
		{
			input += OrderedCharacters.Length;
		}
		
		while (input >= OrderedCharacters.Length)
		{
			input -= OrderedCharacters.Length;
		}
		
		return input;
	}
	
	
	/// <summary>
	/// Loads a prefab from the Costumes folder under Resources. If no prefab has that name,
	/// Resources.Load returns null and Instantiate fails.
	/// </summary>
	public static GameObject CreateCharacterObject(string charName)
	{
		return (GameObject)Instantiate(Resources.Load("Costumes/" + charName));
	}
	
	public static void DestroyCharacterObject(GameObject charObject)
	{
		Destroy(charObject);
	}
	
	#endregion
	
	#region Move Costume

	/// <summary>
	/// Counts running CycleCharacters slides. MoveCurrentSkin returns at once while it is above
	/// zero, so input during a slide is dropped.
	/// </summary>
	private int moving = 0;
	public UISprite PadlockSprite;

	private bool showing = false;
	/// <summary>
	/// skinFrom is the centre index before the move; left = true steps forward to the next index,
	/// and forceStop = true redraws without sliding. Every model is removed first and only four are
	/// fetched again: A (left), B (centre), C (right) and D, which enters from the side the slide
	/// moves toward.
	/// </summary>
	public void MoveCurrentSkin(int skinFrom, bool left, bool forceStop)
	{
		if (moving > 0) return;
		// An index past the end restarts at 0; negative indices are not adjusted here.
		if (skinFrom >= OrderedCharacters.Length)
			skinFrom = 0;

		// Clear old characters
		for (int i = 0; i < OrderedCharacters.Length; i++)
		{
			OrderedCharacters[i].RemoveModel();
		}

		// Runs after every model is removed, so assets used only by those models can be released
		// before the four are fetched again.
		Resources.UnloadUnusedAssets();

		int skinIDA = RoundSkinIndex(skinFrom - 1);
		int skinIDB = skinFrom;
		int skinIDC = RoundSkinIndex(skinFrom + 1);
		// D is two steps ahead when moving forward and two behind otherwise. With 10 characters
		// and skinFrom 0: A = 9, B = 0, C = 1, and D = 2 when moving left or 8 when moving right.
		int skinIDD = RoundSkinIndex(left ? skinFrom + 2 : skinFrom - 2);
		
		GameObject skinA = OrderedCharacters[skinIDA].GetModel();
		GameObject skinB = OrderedCharacters[skinIDB].GetModel();
		GameObject skinC = OrderedCharacters[skinIDC].GetModel();
		GameObject skinD = OrderedCharacters[skinIDD].GetModel();
		
		GranRunCharacters.CharacterNames namea = OrderedCharacters[skinIDA].characterName;
		GranRunCharacters.CharacterNames nameb = OrderedCharacters[skinIDB].characterName;
		GranRunCharacters.CharacterNames namec = OrderedCharacters[skinIDC].characterName;
		GranRunCharacters.CharacterNames named = OrderedCharacters[skinIDD].characterName;

		// Any character that is not one of the four names is deactivated, so only the carousel
		// models remain active.
		foreach (var item in Characters.Characters)
		{
			if (
				item.characterName != namea &&
				item.characterName != nameb &&
				item.characterName != namec &&
				item.characterName != named
			   )
			{
				item.Deactivate();
			}
		}
		
		// The static layout goes A left and small, B centre and large, and C right and small. D
		// sits on its entry side at scale 0.01 so it can grow in during the slide.
		if (skinA != null)
		{
			if (!skinA.activeSelf)
				NGUITools.SetActive(skinA, true);
			
			SetCharacterTick(skinIDA);
			skinA.transform.localPosition = new Vector3(-CharacterSelectDistance, CharacterSelectHeight, 1f);
			skinA.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
		}
		
		if (skinB != null)
		{
			if (!skinB.activeSelf)
				NGUITools.SetActive(skinB, true);
			
			SetCharacterTick(skinIDB);
			skinB.transform.localPosition = new Vector3(0, CharacterSelectHeight, 1f);
			skinB.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
		}
		
		if (skinC != null)
		{
			if (!skinC.activeSelf)
				NGUITools.SetActive(skinC, true);
			
			SetCharacterTick(skinIDC);
			skinC.transform.localPosition = new Vector3(CharacterSelectDistance, CharacterSelectHeight, 1f);
			skinC.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
		}
		
		if (skinD != null)
		{
			if (!skinD.activeSelf)
				NGUITools.SetActive(skinD, true);
			
			SetCharacterTick(skinIDD);
			skinD.transform.localPosition = new Vector3(left ? CharacterSelectDistance : -CharacterSelectDistance, CharacterSelectHeight, 1f);
			skinD.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}

		GranRunCharacters.CharacterData newSelected;
		// Without a slide, the panel describes B. With a slide, it describes the character that
		// will end up in the centre: C when moving left, A otherwise. The index advances by one
		// with wrap-around before the slide starts.
		if (forceStop)
		{
			SetCostumeLockState(Characters.IsCharacterLocked(nameb) ? 0 : 1);
			newSelected = Characters.GetCharacterDataForPrefab(nameb);
		}
		else
		{
			SetCostumeLockState(Characters.IsCharacterLocked(left ? namec : namea) ? 0 : 1);
			newSelected = Characters.GetCharacterDataForPrefab(left ? namec : namea);
			CurrentSelectedOrderSkin = RoundSkinIndex(left ? CurrentSelectedOrderSkin + 1 : CurrentSelectedOrderSkin - 1);
			// move each skin along one
			StartCoroutine(CycleCharacters(left, skinA, skinB, skinC, skinD));
		}

		NameLabel.text = newSelected.Name;
		DescLabel.text = newSelected.Description;
		
		// Locked special costumes get a fixed note or a token count. A locked promo costume gets
		// an empty note. Other locked costumes show their gold price, and owned costumes show
		// EQUIPPED or EQUIP.
		if(Characters.IsCharacterLocked(newSelected.characterName))
		{
			// costume is locked, update panel
			if(Characters.IsSpecialCostume(newSelected.characterName))
			{
				if (newSelected.characterName == GranRunCharacters.CharacterNames.Snowman)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "COME BACK NEXT CHRISTMAS TO UNLOCK");				
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Cupid)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "COME BACK NEXT VALENTINES TO UNLOCK");
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.EasterBunny)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "COME BACK NEXT EASTER TO UNLOCK!");
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Footballer)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "UNAVAILABLE ON WEB");
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Slumboy)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "UNAVAILABLE ON WEB");
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Cricket)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "UNAVAILABLE ON WEB");
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Alien)
				{
					// Mystery-box slots 0 to 3 match Alien, JudoGirl, HotDogGuy and GoKarter in
					// that order. The same index picks each one's label name and token count.
					SetCostumeCollectables(0, " " + MenuMysteryBox.characterNames[0].ToUpper());
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.JudoGirl)
				{
					SetCostumeCollectables(1, " " + MenuMysteryBox.characterNames[1].ToUpper());
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.HotDogGuy)
				{
					SetCostumeCollectables(2, " " + MenuMysteryBox.characterNames[2].ToUpper());
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.GoKarter)
				{
					SetCostumeCollectables(3, " " + MenuMysteryBox.characterNames[3].ToUpper());
				}
				else if (newSelected.characterName == GranRunCharacters.CharacterNames.Skeleton)
				{
					SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "UNAVAILABLE ON WEB");
				}
				else
				{
					SetCostumeAsLockedSpecial("UNLOCK THIS COSTUME BY PURCHASING THE" + System.Environment.NewLine + "RESOURCES PACK");
				}
			}
			else if (Characters.IsPromoCostume())
			{
				SetCostumeAsLockedSpecial(string.Empty);
			}
			else
			{
				SetCostumeAsLockedNormal(Characters.GetPriceForPrefab(newSelected.characterName));
			}
		}
		else
		{
			// An owned costume counts as equipped when it matches the character enum of
			// PlayerData.SkinSelected.
			if (Characters.GetCharacterEnum(PlayerData.SkinSelected) == newSelected.characterName)
			{
				SetCostumeAsEquipped();
			}
			else
			{
				SetCostumeAsEquippable();
			}
		}
		// Runs after the index has already advanced in the sliding case, so the dots mark the
		// character that ends up in the centre.
		SetSelectionDotsIndex(CurrentSelectedOrderSkin);
	}

	/// <summary>
	/// Returns the maximum minus the number found; for example, 50 with 12 found gives "COLLECT
	/// 38". With none found it shows the maximum, which is the same figure.
	/// </summary>
	private string GetCollectableString(string collectType)
	{
		int maxAmount = NMenuManager.Manager.GetCollectMenu().collectablesAmount;
		int count = NMenuManager.Manager.GetCollectMenu().GetCollectablesFound();

		if (count > 0)
		{
			int remaining = maxAmount - count;
			return "COSTUME LOCKED" + System.Environment.NewLine + "COLLECT " + remaining.ToString() + " " + collectType.ToUpper();
		}
		else
		{
			return "COSTUME LOCKED" + System.Environment.NewLine + "COLLECT " + maxAmount.ToString() + " " + collectType.ToUpper();
		}
	}

	/// <summary>
	/// The token key is "CharacterToken" plus costumeMysteryID + 1, so ID 0 reads CharacterToken1.
	/// Remaining equals the amount minus the number found; for example, 20 with 5 found gives
	/// "COLLECT 15" followed by amountName.
	/// </summary>
	private void SetCostumeCollectables(int costumeMysteryID, string amountName)
	{
		int found = PlayerData.GetCharacterTokenUnlocked("CharacterToken" + (costumeMysteryID + 1));
		int amount = MenuMysteryBox.characterAmounts[costumeMysteryID];

		if (found <= 0)
		{
			SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "COLLECT " + amount.ToString() + amountName);
		}
		else
		{
			SetCostumeAsLockedSpecial("COSTUME LOCKED" + System.Environment.NewLine + "COLLECT " + (amount - found).ToString() + amountName);
		}
	}

	/// <summary>
	/// The skin index is applied to a fresh Characters.GetOrderedCharacters() result, so it must be
	/// in the same order as the cached OrderedCharacters. Locked characters have their tick hidden.
	/// </summary>
	private void SetCharacterTick(int skin)
	{
		var characterDataObject = Characters.GetOrderedCharacters()[skin];
		UISprite unlockedObject = characterDataObject.UnlockedSprite;
		if (unlockedObject == null)
		{
			AVDebug.LogWarning("Character not carrying unlocked sprite: " + characterDataObject.Name);
		}
		else
		{
			if (!Characters.IsCharacterLocked(characterDataObject.characterName))
			{
				if (Characters.GetCharacterEnum(PlayerData.SkinSelected) == characterDataObject.characterName)
				{
					characterDataObject.UnlockedSprite.spriteName = "char-equipped-tick";
				}
				else
				{
					characterDataObject.UnlockedSprite.spriteName = "char-bought-tick";
				}

				// Switching the sprite off and then on runs its disable and enable callbacks, so
				// it is re-enabled even when it is already active.
				NGUITools.SetActive(characterDataObject.UnlockedSprite.gameObject, false);
				NGUITools.SetActive(characterDataObject.UnlockedSprite.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(characterDataObject.UnlockedSprite.gameObject, false);

			}
		}
	}

	/// <summary>
	/// t rises by 5 per second, so a slide takes about 0.2 s; at 60 fps that is about 12 frames.
	/// moving is raised for the whole slide to block new moves. Moving left, A shrinks away, B
	/// moves to the left slot, C grows into the centre at z -100 in front of the others, and D
	/// grows in on the right. Moving right mirrors this.
	/// </summary>
	private IEnumerator CycleCharacters(bool left, GameObject skinA, GameObject skinB, GameObject skinC, GameObject skinD)
	{
		float t = 0.0f;
		float timeScale = 5.0f;
		moving++;
		while (t < 1.0f)
		{
			if (left)
			{
				// Animate left
				if (skinA != null)
				{
					float skinAScale = Mathf.Lerp(CharacterSelectSmallSize, 0.01f, t);
					skinA.transform.localScale = new Vector3(skinAScale, skinAScale, skinAScale);
				}
				if (skinB != null)
				{
					float skinBScale = Mathf.Lerp(CharacterSelectLargeSize, CharacterSelectSmallSize, t);
					skinB.transform.localScale = new Vector3(skinBScale, skinBScale, skinBScale);
					float skinBXPos = Mathf.Lerp(0.01f, -CharacterSelectDistance, t);
					skinB.transform.localPosition = new Vector3(skinBXPos, CharacterSelectHeight, 1f);
				}
				if (skinC != null)
				{
					float skinCScale = Mathf.Lerp(CharacterSelectSmallSize, CharacterSelectLargeSize, t);
					skinC.transform.localScale = new Vector3(skinCScale, skinCScale, skinCScale);
					float skinCXPos = Mathf.Lerp(CharacterSelectDistance, 0f, t);
					skinC.transform.localPosition = new Vector3(skinCXPos, CharacterSelectHeight, -100f);
				}
				if (skinD != null)
				{
					float skinDScale = Mathf.Lerp(0.01f, CharacterSelectSmallSize, t);
					skinD.transform.localScale = new Vector3(skinDScale, skinDScale, skinDScale);
				}
			}
			else
			{
				// Animate right
				if (skinA != null)
				{
					float skinAScale = Mathf.Lerp(CharacterSelectSmallSize, CharacterSelectLargeSize, t);
					skinA.transform.localScale = new Vector3(skinAScale, skinAScale, skinAScale);
					float skinAXPos = Mathf.Lerp(-CharacterSelectDistance, 0f, t);
					skinA.transform.localPosition = new Vector3(skinAXPos, CharacterSelectHeight, -100f);
				}
				if (skinB != null)
				{
					float skinBScale = Mathf.Lerp(CharacterSelectLargeSize, CharacterSelectSmallSize, t);
					skinB.transform.localScale = new Vector3(skinBScale, skinBScale, skinBScale);
					float skinBXPos = Mathf.Lerp(0f, CharacterSelectDistance, t);
					skinB.transform.localPosition = new Vector3(skinBXPos, CharacterSelectHeight, 1f);
				}
				if (skinC != null)
				{
					float skinCScale = Mathf.Lerp(CharacterSelectSmallSize, 0.01f, t);
					skinC.transform.localScale = new Vector3(skinCScale, skinCScale, skinCScale);
				}
				if (skinD != null)
				{
					float skinDScale = Mathf.Lerp(0.01f, CharacterSelectSmallSize, t);
					skinD.transform.localScale = new Vector3(skinDScale, skinDScale, skinDScale);
				}
			}
			t += Time.deltaTime * timeScale;
			yield return new WaitForEndOfFrame();
		}

		// The loop stops before t reaches 1, so the final poses are set exactly here. The model
		// that left the carousel is deactivated.
		if (left)
		{
			if (skinA != null)
			{
				skinA.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
				NGUITools.SetActive(skinA, false);
			}
			if (skinB != null)
			{
				skinB.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
				skinB.transform.localPosition = new Vector3(-CharacterSelectDistance, CharacterSelectHeight, 1f);
			}
			if (skinC != null)
			{
				skinC.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
				skinC.transform.localPosition = new Vector3(0, CharacterSelectHeight, -100);
			}
			if (skinD != null)
			{
				skinD.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
			}
		}
		else
		{
			if (skinA != null)
			{
				skinA.transform.localScale = new Vector3(CharacterSelectLargeSize, CharacterSelectLargeSize, CharacterSelectLargeSize);
				skinA.transform.localPosition = new Vector3(0, CharacterSelectHeight, -100f);
			}
			if (skinB != null)
			{
				skinB.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
				skinB.transform.localPosition = new Vector3(CharacterSelectDistance, CharacterSelectHeight, 1f);
			}
			if (skinC != null)
			{
				skinC.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
				NGUITools.SetActive(skinC, false);
			}
			if (skinD != null)
			{
				skinD.transform.localScale = new Vector3(CharacterSelectSmallSize, CharacterSelectSmallSize, CharacterSelectSmallSize);
			}
		}

		moving--;
	}
	
	#endregion
}
