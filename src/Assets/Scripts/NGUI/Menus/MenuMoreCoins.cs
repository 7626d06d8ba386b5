/*
 * Runs a shop menu that sells coin, gem and resource packs through AVInAppUnity and applies each
 * pack's reward when a purchase completes. Awake links every product ID to a reward handler and
 * asks the store for prices. Start subscribes each button to a handler that requests the purchase.
 * Show switches every IAPButton between its sale and normal layout according to
 * SaleManager.IsSaleDay. Prices arrive later, so IAPButton coroutines poll each frame until the
 * product's Price is no longer empty. The shared AnimatingMenu flag blocks most clicks while the
 * slide-in and slide-out tweens run, and the PlayerPrefs keys "somegreatkey" and
 * "somegreatkey_pro" decide which resource product is sold and whether its reward is granted
 * again.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuMoreCoins : IMenu
{
	public UILabel TitleLabel;

	public ButtonEventHandler BackButton;

	public ButtonEventHandler RestoreButton;

	public ButtonEventHandler OfferWallButton;

	public ButtonEventHandler Free5000Button;

	public ButtonEventHandler BronzeButton;

	public ButtonEventHandler SilverButton;

	public ButtonEventHandler GoldButton;

	public ButtonEventHandler GoldTwoButton;

	public ButtonEventHandler ResourcesButton;

	/// <summary>
	/// Tweened between y=-240 and the origin by AnimatedHide and AnimatedShow.
	/// </summary>
	public GameObject ButtonParentObject;

	/// <summary>
	/// Tweened on x between NMenuManager.TabXOffscreenOffset and the origin, starting just before
	/// the button group.
	/// </summary>
	public GameObject ScrollAnimatorParent;

	/// <summary>
	/// True from the start of AnimatedShow or AnimatedHide until its last tween has had time to
	/// finish. Most click handlers return without acting while it is set.
	/// </summary>
	private bool AnimatingMenu;

	public UIPanel ScrollPanel;

	public UITable ScrollTable;

	/// <summary>
	/// resourcePro and resourceNormal are the two alternative graphics of the resource pack entry;
	/// SetUpResourcePack keeps exactly one of them active.
	/// </summary>
	public GameObject resourcePro;

	public GameObject resourceNormal;

	public GameObject TopArrow;

	public GameObject BottomArrow;

	private const float HeightFreeCoins = -180f;

	private const float HeightBronzeCoins = -285f;

	private const float HeightSilverCoins = -390f;

	private const float HeightGoldCoins = -495f;

	private const float HeightGoldTwoCoins = -600f;

	private const float HeightResourcesCoins = -775f;

	/// <summary>
	/// Scroll panel world y above which the bottom arrow is hidden. It is checked only once y has
	/// reached TopArrowTransformCutoff.
	/// </summary>
	private const float BottomArrowTransformCutoff = 1.8f;

	/// <summary>
	/// Scroll panel world y below which the top arrow is hidden; the onChange handler in Start
	/// applies both cutoffs.
	/// </summary>
	private const float TopArrowTransformCutoff = 0.84f;

	/// <summary>
	/// These are the default product IDs for each button, and SetIAPIDs assigns the same IDs again
	/// at runtime. Only the resource button's ID can differ, depending on "somegreatkey". A null
	/// PromoIAPID means the pack has no sale variant.
	/// </summary>
	public IAPButton GoldPack1Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.BronzePurchase,
			PromoIAPID = AVInAppUnity.BronzePurchasePromo
		}
	};

	public IAPButton GoldPack2Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.SilverPurchase,
			PromoIAPID = AVInAppUnity.SilverPurchasePromo
		}
	};

	public IAPButton GoldPack3Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GoldPurchase
		}
	};

	public IAPButton GoldPack4Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GoldLargePurchase
		}
	};

	public IAPButton GoldPack5Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GoldSuperLargePurchase,
			PromoIAPID = AVInAppUnity.GoldSuperLargePurchasePromo
		}
	};

	public IAPButton ResourceButton = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.DiamondPurchase
		}
	};

	public IAPButton GemPack1Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GemPurchase1,
			PromoIAPID = AVInAppUnity.GemPurchase1Promo
		}
	};

	public IAPButton GemPack2Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GemPurchase2
		}
	};

	public IAPButton GemPack3Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GemPurchase3
		}
	};

	public IAPButton GemPack4Button = new IAPButton
	{
		priceLabel = new PriceLabel
		{
			IAPID = AVInAppUnity.GemPurchase4
		}
	};

	/// <summary>
	/// Serializable holder for one shop entry's widgets. It is not a MonoBehaviour, so it runs its
	/// price coroutine on NMenuManager.Manager. Except for ButtonHandler and priceLabel, its widget
	/// references are null-checked before each use.
	/// </summary>
	[Serializable]
	public class IAPButton
	{
		public ButtonEventHandler ButtonHandler;

		public UILabel ProductRewardAmountLabel;

		public UILabel ProductOriginalAwardLabel;

		public UITexture ProductOriginalStrikethrough;

		public GameObject OfferBadgeParent;

		public UILabel OfferBadgeAmount;

		public UISprite OfferBadgeBackground;

		public PriceLabel priceLabel;

		public UILabel CountdownLabel;

		public UILabel LimitedOfferLabel;

		/// <summary>
		/// When false, SetAsSale and SetAsNormal leave the price label where the scene placed it.
		/// Show clears it for ResourceButton only.
		/// </summary>
		public bool AdjustPriceLabelPosition = true;

		public void SetAsSale()
		{
			// Raises the reward label to y=10, making room for the sale widgets shown below it. It
			// prefers the promo product's Display text and falls back to the base product's text
			// when the pack has no promo ID.
			if (ProductRewardAmountLabel != null)
			{
				ProductRewardAmountLabel.transform.localPosition = new Vector3(-170f, 10f, -1f);
				if (priceLabel.PromoIAPID != null)
				{
					ProductRewardAmountLabel.text = priceLabel.PromoIAPID.Display;
				}
				else
				{
					ProductRewardAmountLabel.text = priceLabel.IAPID.Display;
				}
			}
			else
			{
				// ButtonHandler must be assigned even here, since its name is read for the
				// warning.
				AVDebug.LogWarning("ProductRewardAmountLabel is null for: " + ButtonHandler.gameObject.name);
			}
			// Moves the price label to y=14.5, level with the raised reward label.
			if (AdjustPriceLabelPosition)
			{
				priceLabel.label.transform.localPosition = new Vector3(180f, 14.5f, -1f);
			}
			if (LimitedOfferLabel != null)
			{
				NGUITools.SetActive(LimitedOfferLabel.gameObject, true);
			}
			if (CountdownLabel != null)
			{
				NGUITools.SetActive(CountdownLabel.gameObject, true);
			}
			if (OfferBadgeParent != null)
			{
				NGUITools.SetActive(OfferBadgeParent, true);
			}
			if (ProductOriginalAwardLabel != null)
			{
				NGUITools.SetActive(ProductOriginalAwardLabel.gameObject, true);
			}
			if (ProductOriginalStrikethrough != null)
			{
				NGUITools.SetActive(ProductOriginalStrikethrough.gameObject, true);
			}
			// The price text is filled in asynchronously by WaitForIncomingPrice.
			if (priceLabel.label != null)
			{
				NMenuManager.Manager.StartCoroutine(WaitForIncomingPrice());
			}
		}

		public void SetAsNormal()
		{
			// Without a product, the entry just reads BUY and returns before any widget is moved
			// or hidden, so it keeps whatever layout it had before.
			if (priceLabel.IAPID == null)
			{
				priceLabel.label.text = "BUY";
				AVDebug.LogWarning("IAPID was null??????");
				return;
			}
			if (ProductRewardAmountLabel != null)
			{
				// The normal layout lowers the reward label to y=-5 and the price label to y=-5.5,
				// mirroring the y=10 and y=14.5 of the sale layout.
				ProductRewardAmountLabel.transform.localPosition = new Vector3(-170f, -5f, -1f);
				ProductRewardAmountLabel.text = priceLabel.IAPID.Display;
			}
			if (priceLabel.label != null && AdjustPriceLabelPosition)
			{
				priceLabel.label.transform.localPosition = new Vector3(180f, -5.5f, -1f);
			}
			// Only this deactivation is wrapped. Any exception it throws is swallowed, and the
			// remaining widgets are still hidden.
			try
			{
				if (LimitedOfferLabel != null)
				{
					NGUITools.SetActive(LimitedOfferLabel.gameObject, false);
				}
			}
			catch
			{
			}
			if (CountdownLabel != null)
			{
				NGUITools.SetActive(CountdownLabel.gameObject, false);
			}
			if (OfferBadgeParent != null)
			{
				NGUITools.SetActive(OfferBadgeParent, false);
			}
			if (ProductOriginalAwardLabel != null)
			{
				NGUITools.SetActive(ProductOriginalAwardLabel.gameObject, false);
			}
			if (ProductOriginalStrikethrough != null)
			{
				NGUITools.SetActive(ProductOriginalStrikethrough.gameObject, false);
			}
			if (priceLabel.label != null)
			{
				NMenuManager.Manager.StartCoroutine(WaitForIncomingPrice());
			}
		}

		/// <summary>
		/// Shows BUY at once, then checks the chosen product's Price at the end of every frame and
		/// copies it into the label on the first frame it is non-empty. The promo product is chosen
		/// only when it is a sale day and the entry has a PromoIAPID. The loop keeps waiting for as
		/// long as Price stays empty.
		/// </summary>
		private IEnumerator WaitForIncomingPrice()
		{
			if (SaleManager.IsSaleDay() && priceLabel.PromoIAPID != null)
			{
				priceLabel.label.text = "BUY";
				while (priceLabel.PromoIAPID.Price == string.Empty)
				{
					yield return new WaitForEndOfFrame();
				}
				priceLabel.label.text = priceLabel.PromoIAPID.Price;
			}
			else
			{
				priceLabel.label.text = "BUY";
				while (priceLabel.IAPID.Price == string.Empty)
				{
					yield return new WaitForEndOfFrame();
				}
				priceLabel.label.text = priceLabel.IAPID.Price;
			}
		}
	}

	[Serializable]
	public class PriceLabel
	{
		public UILabel label;

		public AVInAppID IAPID;

		public AVInAppID PromoIAPID;

		/// <summary>
		/// Synchronous counterpart of WaitForIncomingPrice: it copies whatever price is known now,
		/// using the promo price first on a sale day, and shows BUY while that price is still
		/// empty. Does nothing when no label is assigned.
		/// </summary>
		public void SetPrice()
		{
			if (label != null)
			{
				if (SaleManager.IsSaleDay() && PromoIAPID != null)
				{
					label.text = PromoIAPID.Price;
				}
				else
				{
					label.text = IAPID.Price;
				}
				if (label.text == string.Empty)
				{
					label.text = "BUY";
				}
			}
		}
	}

	/// <summary>
	/// Points every button back at its static AVInAppUnity product. Only the resource entry depends
	/// on "somegreatkey": a value of 1 selects ResourceProPurchase, while any other value or a
	/// missing key selects DiamondPurchase. Only that entry's price label is refreshed right away.
	/// </summary>
	public void SetIAPIDs()
	{
		GoldPack1Button.priceLabel.IAPID = AVInAppUnity.BronzePurchase;
		GoldPack1Button.priceLabel.PromoIAPID = AVInAppUnity.BronzePurchasePromo;
		GoldPack2Button.priceLabel.IAPID = AVInAppUnity.SilverPurchase;
		GoldPack2Button.priceLabel.PromoIAPID = AVInAppUnity.SilverPurchasePromo;
		GoldPack3Button.priceLabel.IAPID = AVInAppUnity.GoldPurchase;
		GoldPack4Button.priceLabel.IAPID = AVInAppUnity.GoldLargePurchase;
		GoldPack5Button.priceLabel.IAPID = AVInAppUnity.GoldSuperLargePurchase;
		GoldPack5Button.priceLabel.PromoIAPID = AVInAppUnity.GoldSuperLargePurchasePromo;
		if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
		{
			ResourceButton.priceLabel.IAPID = AVInAppUnity.ResourceProPurchase;
			ResourceButton.priceLabel.SetPrice();
		}
		else
		{
			ResourceButton.priceLabel.IAPID = AVInAppUnity.DiamondPurchase;
			ResourceButton.priceLabel.SetPrice();
		}
		GemPack1Button.priceLabel.IAPID = AVInAppUnity.GemPurchase1;
		GemPack1Button.priceLabel.PromoIAPID = AVInAppUnity.GemPurchase1Promo;
		GemPack2Button.priceLabel.IAPID = AVInAppUnity.GemPurchase2;
		GemPack3Button.priceLabel.IAPID = AVInAppUnity.GemPurchase3;
		GemPack4Button.priceLabel.IAPID = AVInAppUnity.GemPurchase4;
	}

	/// <summary>
	/// Refreshes IDs and graphics, then swaps the click handler. Removing ResourcesButtonOnClick is
	/// harmless when it is not subscribed, since removing an absent handler from a C# delegate does
	/// nothing.
	/// </summary>
	private void ChangeResourcePack()
	{
		SetIAPIDs();
		SetUpResourcePack();
		ResourceButton.ButtonHandler.onTouchUpInside -= ResourcesButtonOnClick;
		if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
		{
			ResourceButton.ButtonHandler.onTouchUpInside += ResourcesProButtonOnClick;
		}
		else
		{
			ResourceButton.ButtonHandler.onTouchUpInside += ResourcesButtonOnClick;
		}
	}

	/// <summary>
	/// ResourcesButton is the plain button field, separate from the ResourceButton IAPButton, and
	/// its UIImageButton is retargeted to the visible graphic. In the pro state the normal and
	/// hover sprites are both "proResource2", and pressing shows "proResource".
	/// </summary>
	private void SetUpResourcePack()
	{
		if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
		{
			resourceNormal.SetActive(false);
			resourcePro.SetActive(true);
			ResourcesButton.GetComponent<UIImageButton>().target = resourcePro.GetComponent<UISprite>();
			ResourcesButton.GetComponent<UIImageButton>().hoverSprite = "proResource2";
			ResourcesButton.GetComponent<UIImageButton>().normalSprite = "proResource2";
			ResourcesButton.GetComponent<UIImageButton>().pressedSprite = "proResource";
		}
		else
		{
			resourceNormal.SetActive(true);
			resourcePro.SetActive(false);
			ResourcesButton.GetComponent<UIImageButton>().target = resourceNormal.GetComponent<UISprite>();
		}
	}

	/// <summary>
	/// Each promo product shares the reward handler of its base product. That handler decides the
	/// reward from IsSaleDay at the moment the purchase completes, not from which product was
	/// bought. Prices are requested here and again on every Show.
	/// </summary>
	private void Awake()
	{
		AVInAppUnity.BronzePurchase.OnBought = OnCoinAPurchaseBought;
		AVInAppUnity.SilverPurchase.OnBought = OnCoinBPurchaseBought;
		AVInAppUnity.GoldPurchase.OnBought = OnCoinCPurchaseBought;
		AVInAppUnity.GoldLargePurchase.OnBought = OnCoinEPurchaseBought;
		SetUpResourcePack();
		AVInAppUnity.ResourceProPurchase.OnBought = OnProPurchaseBought;
		AVInAppUnity.DiamondPurchase.OnBought = OnCoinDPurchaseBought;
		AVInAppUnity.GemPurchase1.OnBought = OnGemPack1Bought;
		AVInAppUnity.GemPurchase2.OnBought = OnGemPack2Bought;
		AVInAppUnity.GemPurchase3.OnBought = OnGemPack3Bought;
		AVInAppUnity.GemPurchase4.OnBought = OnGemPack4Bought;
		AVInAppUnity.BronzePurchasePromo.OnBought = OnCoinAPurchaseBought;
		AVInAppUnity.SilverPurchasePromo.OnBought = OnCoinBPurchaseBought;
		AVInAppUnity.GoldSuperLargePurchase.OnBought = OnCoinFPurchaseBought;
		AVInAppUnity.GoldSuperLargePurchasePromo.OnBought = OnCoinFPurchaseBought;
		AVInAppUnity.GemPurchase1Promo.OnBought = OnGemPack1Bought;
		SetIAPIDs();
		AVInAppUnity.Instance.RequestPurchasePrices();
		// The timer loop ends as soon as it is not a sale day. If that is already so at Awake, it
		// ends at once, and nothing in this class starts it again.
		StartCoroutine(UpdateTimers());
	}

	private void Start()
	{
		BackButton.onTouchUpInside += BackButtonOnClick;
		RestoreButton.onTouchUpInside += RestoreButtonOnClick;
		OfferWallButton.onTouchUpInside += OfferWallButtonOnClick;
		Free5000Button.onTouchUpInside += Free5000ButtonOnClick;
		GoldPack1Button.ButtonHandler.onTouchUpInside += BronzeButtonOnClick;
		GoldPack2Button.ButtonHandler.onTouchUpInside += SilverButtonOnClick;
		GoldPack3Button.ButtonHandler.onTouchUpInside += GoldButtonOnClick;
		GoldPack4Button.ButtonHandler.onTouchUpInside += GoldTwoButtonOnClick;
		GoldPack5Button.ButtonHandler.onTouchUpInside += GoldPack5OnClick;
		// The resource handler is picked from "somegreatkey" here; ChangeResourcePack swaps it
		// later when the normal pack is bought.
		if (PlayerPrefs.GetInt("somegreatkey", 0) == 1)
		{
			ResourceButton.ButtonHandler.onTouchUpInside += ResourcesProButtonOnClick;
		}
		else
		{
			ResourceButton.ButtonHandler.onTouchUpInside += ResourcesButtonOnClick;
		}
		GemPack1Button.ButtonHandler.onTouchUpInside += GemPack1ButtonOnClick;
		GemPack2Button.ButtonHandler.onTouchUpInside += GemPack2ButtonOnClick;
		GemPack3Button.ButtonHandler.onTouchUpInside += GemPack3ButtonOnClick;
		GemPack4Button.ButtonHandler.onTouchUpInside += GemPack4ButtonOnClick;
		// Runs whenever the scroll panel moves. Below y=0.84 only the top arrow is hidden, and the
		// bottom arrow keeps its last state. From 0.84 up the top arrow shows, and the bottom
		// arrow hides above 1.8. For example, y=1.0 shows both arrows and y=2.0 shows only the top
		// one.
		ScrollPanel.onChange += delegate
		{
			if (ScrollPanel.transform.position.y < TopArrowTransformCutoff)
			{
				TopArrow.SetActive(false);
			}
			else
			{
				TopArrow.SetActive(true);
				if (ScrollPanel.transform.position.y > BottomArrowTransformCutoff)
				{
					BottomArrow.SetActive(false);
				}
				else
				{
					BottomArrow.SetActive(true);
				}
			}
		};
	}

	public override void Show()
	{
		base.Show();
		// Prices are requested again each time the menu opens, so entries still showing BUY can
		// pick them up through their polling coroutines.
		AVInAppUnity.Instance.RequestPurchasePrices();
		// The slide-in coroutine sets AnimatingMenu at once, so purchase buttons ignore taps until
		// it ends.
		StartCoroutine(AnimatedShow());
		NGUITools.SetActive(Free5000Button.gameObject, false);
		ScrollTable.Reposition();
		NGUITools.SetActive(ScrollAnimatorParent, true);
		NGUITools.SetActive(ScrollPanel.gameObject, true);
		// Must be set before the SetAsSale or SetAsNormal calls below, which read it.
		ResourceButton.AdjustPriceLabelPosition = false;
		// IsSaleDay is read once here, and nothing in this class switches the layouts again until
		// the next Show.
		if (SaleManager.IsSaleDay())
		{
			GoldPack1Button.SetAsSale();
			GoldPack2Button.SetAsSale();
			GoldPack3Button.SetAsSale();
			GoldPack4Button.SetAsSale();
			GoldPack5Button.SetAsSale();
			ResourceButton.SetAsSale();
			GemPack1Button.SetAsSale();
			GemPack2Button.SetAsSale();
			GemPack3Button.SetAsSale();
			GemPack4Button.SetAsSale();
		}
		else
		{
			GoldPack1Button.SetAsNormal();
			GoldPack2Button.SetAsNormal();
			GoldPack3Button.SetAsNormal();
			GoldPack4Button.SetAsNormal();
			GoldPack5Button.SetAsNormal();
			ResourceButton.SetAsNormal();
			GemPack1Button.SetAsNormal();
			GemPack2Button.SetAsNormal();
			GemPack3Button.SetAsNormal();
			GemPack4Button.SetAsNormal();
		}
		StartCoroutine(SetGold5OriginalReward());
	}

	/// <summary>
	/// Sets GoldPack5's original-award label to the base product's price once that is known,
	/// showing "..." meanwhile. SetAsNormal hides that label outside a sale.
	/// </summary>
	private IEnumerator SetGold5OriginalReward()
	{
		GoldPack5Button.ProductOriginalAwardLabel.text = "...";
		while (GoldPack5Button.priceLabel.IAPID.Price == string.Empty)
		{
			yield return new WaitForEndOfFrame();
		}
		GoldPack5Button.ProductOriginalAwardLabel.text = GoldPack5Button.priceLabel.IAPID.Price;
	}

	/// <summary>
	/// Writes the time left in the sale, once per second, to the four entries that have a promo
	/// product.
	/// </summary>
	private IEnumerator UpdateTimers()
	{
		while (SaleManager.IsSaleDay())
		{
			string timeStamp = SaleManager.TimeUntilSaleEnd();
			GoldPack1Button.CountdownLabel.text = timeStamp;
			GoldPack2Button.CountdownLabel.text = timeStamp;
			GoldPack5Button.CountdownLabel.text = timeStamp;
			GemPack1Button.CountdownLabel.text = timeStamp;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// ResetTransformsForAnimation first puts both groups offscreen, so the tween always starts
	/// from the same place. The scroll group slides in, then after about 0.027 s the buttons rise
	/// from y=-240. The flag clears after one more TWEEN_POSITION_TIME.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		AnimatingMenu = true;
		ResetTransformsForAnimation();
		AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, Vector3.zero);
		yield return new WaitForSeconds(0.026666667f);
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, 0f, 0f));
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		AnimatingMenu = false;
	}

	/// <summary>
	/// Reverse of AnimatedShow: the buttons drop to y=-240, and about 0.067 s later the scroll
	/// group slides to TabXOffscreenOffset. finishAction runs after TWEEN_POSITION_TIME, and the
	/// flag stays set until finishAction returns.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		AnimatingMenu = true;
		AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, -240f, 0f));
		yield return new WaitForSeconds(0.06666667f);
		AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		yield return new WaitForSeconds(TWEEN_POSITION_TIME);
		finishAction();
		AnimatingMenu = false;
	}

	private void ResetTransformsForAnimation()
	{
		ButtonParentObject.transform.localPosition = new Vector3(0f, -240f, 0f);
		ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
	}

	/// <summary>
	/// Lets other code open the resource purchase. It waits in 0.5 s steps for any running
	/// animation and springs the scroll panel to (-143.5, 800) with strength 6. After 1 s it calls
	/// ResourcesButtonOnClick, which requests DiamondPurchase.
	/// </summary>
	public IEnumerator InitBuyResourcesPack()
	{
		while (AnimatingMenu)
		{
			yield return new WaitForSeconds(0.5f);
		}
		SpringPanel.Begin(ScrollPanel.gameObject, new Vector3(-143.5f, 800f, 0f), 6f);
		yield return new WaitForSeconds(1f);
		ResourcesButtonOnClick(this, null);
	}

	private void Free5000ButtonOnClick(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Hides the menu first and opens the GetJar menu only after the slide-out has finished.
	/// </summary>
	private void FreeCoinsOnClick(object sender, EventArgs e)
	{
		if (AnimatingMenu)
		{
			return;
		}
		Flurry.TrackEvent("GetJarOpen", "More Coins", "Location");
		GoogleAnalytics.TrackGetJarScreenOpenLocation("More Coins Free Coins Button");
		AudioManager.PlayMenuForward();
		StartCoroutine(AnimatedHide(delegate
		{
			NMenuManager.Manager.DisplayGetJarMenu();
		}));
	}

	/// <summary>
	/// Each purchase click is ignored during animation; otherwise it plays a sound and requests the
	/// sale product on a sale day or the base product on other days. Nothing is requested when
	/// AVInAppUnity.Instance is null.
	/// </summary>
	private void BronzeButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				if (SaleManager.IsSaleDay())
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.BronzePurchasePromo);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.BronzePurchasePromo.Name, "Purchase");
				}
				else
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.BronzePurchase);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.BronzePurchase.Name, "Purchase");
				}
			}
		}
	}

	private void SilverButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				if (SaleManager.IsSaleDay())
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SilverPurchasePromo);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.SilverPurchasePromo.Name, "Purchase");
				}
				else
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.SilverPurchase);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.SilverPurchase.Name, "Purchase");
				}
			}
		}
	}

	/// <summary>
	/// GoldPurchase has no sale variant, so the same product is requested on every day.
	/// </summary>
	private void GoldButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldPurchase);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldPurchase.Name, "Purchase");
		}
	}

	private void GoldTwoButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldLargePurchase);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldLargePurchase.Name, "Purchase");
		}
	}

	private void GoldPack5OnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				if (SaleManager.IsSaleDay())
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldSuperLargePurchasePromo);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldSuperLargePurchasePromo.Name, "Purchase");
				}
				else
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GoldSuperLargePurchase);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GoldSuperLargePurchase.Name, "Purchase");
				}
			}
		}
	}

	/// <summary>
	/// Always requests DiamondPurchase; the pro product goes through ResourcesProButtonOnClick.
	/// </summary>
	private void ResourcesButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.DiamondPurchase);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.DiamondPurchase.Name, "Purchase");
		}
	}

	/// <summary>
	/// A missing "somegreatkey_pro" reads as 0 here, so the purchase path runs until the pro reward
	/// has been granted. After that, the message box appears even while the menu is animating.
	/// </summary>
	private void ResourcesProButtonOnClick(object sender, EventArgs e)
	{
		if (PlayerPrefs.GetInt("somegreatkey_pro") == 0)
		{
			if (AnimatingMenu)
			{
				return;
			}
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.ResourceProPurchase);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.ResourceProPurchase.Name, "Purchase");
		}
		else
		{
			AVMsgBox.Show("Already Own Pro Pack", "This can only be purchased once.");
		}
	}

	private void GemPack1ButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				if (SaleManager.IsSaleDay())
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase1Promo);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase1Promo.Name, "Purchase");
				}
				else
				{
					AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase1);
					Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase1.Name, "Purchase");
				}
			}
		}
	}

	private void GemPack2ButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase2);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase2.Name, "Purchase");
		}
	}

	private void GemPack3ButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase3);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase3.Name, "Purchase");
		}
	}

	private void GemPack4ButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuForward();
			if (AVInAppUnity.Instance != null)
			{
				AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.GemPurchase4);
			}
			Flurry.TrackEvent("InitiatedPurchase", AVInAppUnity.GemPurchase4.Name, "Purchase");
		}
	}

	/// <summary>
	/// Not guarded by AnimatingMenu, so it also acts during the tweens.
	/// </summary>
	private void OfferWallButtonOnClick(object sender, EventArgs e)
	{
		NMenuManager.Manager.DisplayOfferWall();
		AudioManager.PlayMenuForward();
	}

	private void RestoreButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AVInAppUnity.Instance.RestorePurchases();
			AudioManager.PlayMenuForward();
			Flurry.TrackEvent("RestorePurchasesMoreCoinsPressed");
		}
	}

	/// <summary>
	/// The menu is popped only after the slide-out finishes, so the tween plays on this menu before
	/// it leaves the stack.
	/// </summary>
	private void BackButtonOnClick(object sender, EventArgs e)
	{
		if (!AnimatingMenu)
		{
			AudioManager.PlayMenuBack();
			StartCoroutine(AnimatedHide(delegate
			{
				NMenuManager.Manager.PopMenu();
			}));
		}
	}

	/// <summary>
	/// The hardware back button goes through the same handler, so it is also ignored mid-animation.
	/// </summary>
	public override void OnBackButtonPressed()
	{
		BackButtonOnClick(null, null);
	}

	/// <summary>
	/// The reward is picked from IsSaleDay when the callback runs: 9999 coins on a sale day, 4999
	/// otherwise. CoinsToSpend is kept equal to the new Coins total before the display refresh and
	/// the save.
	/// </summary>
	private void OnCoinAPurchaseBought()
	{
		if (SaleManager.IsSaleDay())
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.BronzePurchasePromo);
			PlayerData.Coins += 9999;
		}
		else
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.BronzePurchase);
			PlayerData.Coins += 4999;
		}
		GameData.CoinsToSpend = PlayerData.Coins;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (4,999 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	/// <summary>
	/// Grants 75000 coins on a sale day and 50000 otherwise.
	/// </summary>
	private void OnCoinBPurchaseBought()
	{
		if (SaleManager.IsSaleDay())
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.SilverPurchasePromo);
			PlayerData.Coins += 75000;
			Flurry.TrackEvent("PurchaseMade (50,000 Coins Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
		else
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.SilverPurchase);
			PlayerData.Coins += 50000;
			Flurry.TrackEvent("PurchaseMade (50,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
		GameData.CoinsToSpend = PlayerData.Coins;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
	}

	private void OnCoinCPurchaseBought()
	{
		// GoldPurchase has no promo product, so the grant is fixed at 300000 coins.
		TrackPurchaseForUniqueUser(AVInAppUnity.GoldPurchase);
		PlayerData.Coins += 300000;
		GameData.CoinsToSpend = PlayerData.Coins;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (300,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	/// <summary>
	/// Grants the resource pack only while "somegreatkey" is not 1, so a repeated callback after
	/// ownership changes nothing. The key must be set before ChangeResourcePack, which reads it to
	/// switch the entry to the pro product and handler.
	/// </summary>
	private void OnCoinDPurchaseBought()
	{
		if (PlayerPrefs.GetInt("somegreatkey", 0) != 1)
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.DiamondPurchase);
			PlayerData.Coins += 150000;
			GameData.CoinsToSpend = PlayerData.Coins;
			NMenuManager.Manager.UpdateMenuCoinDisplay();
			PlayerData.SkinFUnlocked = 1;
			PlayerData.SkinGUnlocked = 1;
			PlayerData.SkinSelected = 6;
			PlayerData.DoubleJump += 2;
			PlayerData.Resurrection += 2;
			PlayerData.Boost += 2;
			PlayerData.SuperBoost += 2;
			AudioManager.PlayShopUpgrade();
			PlayerPrefs.SetInt("somegreatkey", 1);
			PlayerData.SaveAll();
			ChangeResourcePack();
			Flurry.TrackEvent("PurchaseMade (Resources Pack)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			AVMsgBox.Show("Resources Pack", "Now you've bought the Resources Pack, you've been equipped with the Penguin Costume!");
		}
	}

	/// <summary>
	/// Guarded by "somegreatkey_pro", so the reward is granted once. Afterwards the menu slides out
	/// and opens the mystery box with boughtAmount set to 10.
	/// </summary>
	private void OnProPurchaseBought()
	{
		if (PlayerPrefs.GetInt("somegreatkey_pro", 0) != 1)
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.ResourceProPurchase);
			PlayerData.Gems += 100;
			PlayerData.Coins += 250000;
			GameData.CoinsToSpend = PlayerData.Coins;
			NMenuManager.Manager.UpdateMenuCoinDisplay();
			PlayerData.DoubleJump += 5;
			PlayerData.Resurrection += 4;
			PlayerData.SuperResurrection += 5;
			PlayerData.SuperBoost += 4;
			AudioManager.PlayShopUpgrade();
			PlayerPrefs.SetInt("somegreatkey_pro", 1);
			PlayerData.SaveAll();
			Flurry.TrackEvent("PurchaseMade (Resources Pro Pack)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
			StartCoroutine(AnimatedHide(delegate
			{
				NMenuManager.Manager.GetMysteryMenu().boughtAmount = 10;
				NMenuManager.Manager.DisplayMysteryBox();
			}));
		}
	}

	private void OnCoinEPurchaseBought()
	{
		TrackPurchaseForUniqueUser(AVInAppUnity.GoldLargePurchase);
		PlayerData.Coins += 1000000;
		GameData.CoinsToSpend = PlayerData.Coins;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (1,000,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	/// <summary>
	/// Used by both GoldSuperLargePurchase and its promo, so the grant is 2200000 coins either way.
	/// </summary>
	private void OnCoinFPurchaseBought()
	{
		TrackPurchaseForUniqueUser(AVInAppUnity.GoldSuperLargePurchase);
		PlayerData.Coins += 2200000;
		GameData.CoinsToSpend = PlayerData.Coins;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (2,200,000 Coins)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	/// <summary>
	/// Grants 50 gems on a sale day and 30 otherwise, and GemsToSpend mirrors the new total.
	/// </summary>
	private void OnGemPack1Bought()
	{
		if (SaleManager.IsSaleDay())
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase1Promo);
			PlayerData.Gems += 50;
			Flurry.TrackEvent("PurchaseMade (50 Gems Promo)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
		else
		{
			TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase1);
			PlayerData.Gems += 30;
			Flurry.TrackEvent("PurchaseMade (50 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
		}
		GameData.GemsToSpend = PlayerData.Gems;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
	}

	private void OnGemPack2Bought()
	{
		PlayerData.Gems += 150;
		GameData.GemsToSpend = PlayerData.Gems;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (150 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	private void OnGemPack3Bought()
	{
		TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase3);
		PlayerData.Gems += 450;
		GameData.GemsToSpend = PlayerData.Gems;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (450 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	private void OnGemPack4Bought()
	{
		TrackPurchaseForUniqueUser(AVInAppUnity.GemPurchase4);
		PlayerData.Gems += 1500;
		GameData.GemsToSpend = PlayerData.Gems;
		AudioManager.PlayShopUpgrade();
		NMenuManager.Manager.UpdateMenuCoinDisplay();
		PlayerData.SaveAll();
		Flurry.TrackEvent("PurchaseMade (1500 Gems)", PlayerData.NumTimesPlayedBracketed, "Total Runs");
	}

	/// <summary>
	/// Sends the initial-purchase event only while "UniqueSale" is absent from PlayerPrefs, then
	/// sets that key, so later purchases send nothing. The event carries the run count and the
	/// "NumTimesOpenedApp" value, which reads as 0 when missing.
	/// </summary>
	private void TrackPurchaseForUniqueUser(AVInAppID purchaseID)
	{
		if (!PlayerPrefs.HasKey("UniqueSale"))
		{
			PlayerPrefs.SetInt("UniqueSale", 1);
			Flurry.TrackEvent("Initial Purchase", PlayerData.NumTimesPlayed.ToString(), "Runs up to that point", PlayerPrefs.GetInt("NumTimesOpenedApp", 0).ToString(), "App opens");
		}
	}

	public override string ToString()
	{
		return string.Format("More Coins");
	}
}
