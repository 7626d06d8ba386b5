/*
 * Runs a coin store menu. On Start it looks up each product row's child widgets and attaches a
 * click handler to every row. On each Show it refreshes every row from PlayerData, then slides the
 * scroll area and button bar onto the screen. Tiered upgrades use the player's current level as an
 * index into price tables. They spend coins through
 * NMenuManager.Manager.CanSpendAmountAndPurchase, raise and save the level, then re-run the
 * matching Update method so the price, description and level bar stay in step. Consumable,
 * permanent and mystery-box rows follow the same check, spend, save and refresh order. The
 * navigation buttons share m_Animating so only one slide-out runs before the next menu appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Store menu built on IMenu. Show and OnBackButtonPressed override the base menu hooks, and
/// Unity's Awake and Start do the one-time wiring.
/// </summary>
public class MenuStore : IMenu
{
    [SerializeField]
    public ButtonEventHandler BackButton;
    [SerializeField]
    public ButtonEventHandler FreeCoinsButton;
    [SerializeField]
    public ButtonEventHandler MoreCoinsButton;
    [SerializeField]
    public ButtonEventHandler MoreGamesButton;
    [SerializeField]
    public UISprite StoreAlert;
    
    public GameObject ScrollPanel;
    public GameObject ButtonParentObject;
    /// <summary>
    /// True for the whole run of AnimatedShow and AnimatedHide. The costume, free-coins, more-coins
    /// and back handlers return early while it is set, so a second tap mid-slide cannot start an
    /// overlapping hide or run two finish actions.
    /// </summary>
    private bool m_Animating = false;

    /// <summary>
    /// Repositioned in Show after the double-coins row is switched off, so the remaining rows close
    /// up the gap it leaves.
    /// </summary>
    public UITable ScrollTable;
    /// <summary>
    /// Slid between NMenuManager.TabXOffscreenOffset on x and the origin by AnimatedShow and
    /// AnimatedHide.
    /// </summary>
    public GameObject ScrollAnimatorParent;

    /// <summary>
    /// Widgets for one store row. Only ParentObject comes from the inspector; FindChildren fills
    /// every other field at Start.
    /// </summary>
    [Serializable]
    public class StoreProduct
    {
        public GameObject ParentObject;
        public ButtonEventHandler OnClickHandler;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;
        public UILabel QuantityLabel;
        public UISprite UpgradeBar;
        public UISprite UpgradeText;
        public UISprite CoinIcon;

        /// <summary>
        /// Looks up fixed child names under ParentObject. The ButtonEventHandler and
        /// ItemDescriptionLabel are required, because a missing label makes FindChild return null
        /// and the .gameObject access throw. The price, upgrade bar, quantity, upgrade text and
        /// coin icon children are optional and stay null when absent. This must run before any
        /// other member, since they all read these fields.
        /// </summary>
        public void FindChildren()
        {
            OnClickHandler = ParentObject.GetComponent<ButtonEventHandler>();
            DescriptionLabel = ParentObject.transform.FindChild("ItemDescriptionLabel").gameObject.GetComponent<UILabel>();
            
            Transform findChild = ParentObject.transform.FindChild("PriceLabel");
            if (findChild != null)
                PriceLabel = findChild.gameObject.GetComponent<UILabel>();

            findChild = ParentObject.transform.FindChild("UpgradeBarSprite");
            if (findChild != null)
                UpgradeBar = findChild.gameObject.GetComponent<UISprite>();

            findChild = ParentObject.transform.FindChild("QuantityLabel");
            if (findChild != null)
                QuantityLabel = findChild.gameObject.GetComponent<UILabel>();

            findChild = ParentObject.transform.FindChild("UpgradeTextSprite");
            if (findChild != null)
                UpgradeText = findChild.gameObject.GetComponent<UISprite>();

            findChild = ParentObject.transform.FindChild("CoinIconSprite");
            if (findChild != null)
                CoinIcon = findChild.gameObject.GetComponent<UISprite>();

        }

        /// <summary>
        /// A price of zero or less deactivates the price label and coin icon when the row has them,
        /// but the text is still written. So SetPrice(0) leaves "0" in a hidden label, and
        /// SetPrice(1500) shows "1,500". This method never reactivates the label or icon for a
        /// positive price.
        /// </summary>
        public void SetPrice(int price)
        {
            if (price <= 0)
            {
                if (PriceLabel != null)
                {
                    NGUITools.SetActive(PriceLabel.gameObject, false);
                }

                if (CoinIcon != null)
                {
                    NGUITools.SetActive(CoinIcon.gameObject, false);
                }
            }

            if (PriceLabel != null)
            {
                PriceLabel.text = price.ToString("N0");
            }

            // Runs after the text is written, because the label's bounds, and so the icon's place,
            // depend on the width of the new text.
            AdjustCoinIcon();
        }

        public void AdjustCoinIcon()
        {
            AdjustCoinIcon(false);
        }

        /// <summary>
        /// Places the coin icon just left of the price label's bounds, measured in ParentObject
        /// space. It uses x = centre − (halfWidth − 5 + iconScaleX / d) and y = centre + 2, where d
        /// is 2 normally and 0.75 when superhackyMove is true. Example: centre x 100, width 60 and
        /// icon scale 20 give 100 − (30 − 5 + 5) = 70 normally, or 100 − (30 − 5 + 13.33) ≈ 61.7
        /// with the flag set.
        /// </summary>
        public void AdjustCoinIcon(bool superhackyMove)
        {
            if (ParentObject != null)
            {
                if (PriceLabel != null)
                {
                    Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ParentObject.transform, PriceLabel.transform);

                    // Move the coin icon
                    if (CoinIcon != null)
                    {
                        CoinIcon.transform.localPosition = bounds.center - new Vector3((bounds.size.x / 2f) - 5f + CoinIcon.cachedTransform.localScale.x / 2f / (superhackyMove ? .75f : 2f), -2f, 0);
                    }
                }
                else
                {
                    // A row without a price label is logged and left alone rather than throwing,
                    // so refresh passes over all rows can continue.
                    AVDebug.LogWarning("MenuStore: PriceLabel was null for - " + ParentObject.transform.gameObject.name);
                }
            }
            else
            {
                AVDebug.LogWarning("MenuStore: ParentObject was null for unknown object");
            }
        }

        /// <summary>
        /// Same measurement as AdjustCoinIcon but without its null checks, so both ParentObject and
        /// PriceLabel must be set.
        /// </summary>
        public Bounds CalcPriceBounds()
        {
            return NGUIMath.CalculateRelativeWidgetBounds(ParentObject.transform, PriceLabel.transform);
        }

        /// <summary>
        /// MakePixelPerfect resizes the sprite to the new art. The local position is not reset
        /// here, so a position set by the other SetTextAs methods stays.
        /// </summary>
        public void SetTextAsUpgrade()
        {
            UpgradeText.spriteName = "upgrade-text";
            UpgradeText.MakePixelPerfect();
        }

        /// <summary>
        /// Besides swapping the sprite and moving it to x 250, this hides the price and coin icon
        /// through SetPrice(0). UpgradeText must exist on any row this is called for, including the
        /// double-coins and permanent rows.
        /// </summary>
        public void SetTextAsFullyUpgraded()
        {
            UpgradeText.spriteName = "fully-upgraded";
            
            UpgradeText.transform.localPosition = new Vector3(250f, 0f, 0f);
            UpgradeText.MakePixelPerfect();

            SetPrice(0);
        }

        /// <summary>
        /// Uses the same x 250 placement as the fully-upgraded state, so the label sits in the same
        /// spot whichever of these sprites is shown.
        /// </summary>
        public void SetTextAsEquip()
        {
            UpgradeText.spriteName = "title-equip";
            UpgradeText.transform.localPosition = new Vector3(250f, 0f, 0f);
            UpgradeText.MakePixelPerfect();
        }

        public void SetTextAsEquipped()
        {
            UpgradeText.spriteName = "title-equipped";
            UpgradeText.transform.localPosition = new Vector3(250f, 0f, 0f);
            UpgradeText.MakePixelPerfect();
        }

        /// <summary>
        /// Builds the bar sprite name from the level. With UpgradeMaxLevel 5, level 3 gives
        /// "upgrade-tabs-3-5d"; any other maximum gives "upgrade-tab-amount7-3". Reaching exactly
        /// the maximum switches to the fully-upgraded text and hides the price. Both UpgradeBar and
        /// UpgradeText must be present.
        /// </summary>
        public void SetLevel(int level)
        {
            if (GameConstants.UpgradeMaxLevel == 5)
            {
                UpgradeBar.spriteName = "upgrade-tabs-" + level + "-5d";
            }
            else
            {
                UpgradeBar.spriteName = "upgrade-tab-amount7-" + level;
            }

            if (level == GameConstants.UpgradeMaxLevel)
            {
                SetTextAsFullyUpgraded();
            }
            else
            {
                SetTextAsUpgrade();
            }
        }

        /// <summary>
        /// Emits menu particles at the description label's world position, nudged −0.05 on z,
        /// whether or not the row has a QuantityLabel.
        /// </summary>
        public void FireParticles()
        {
            if (QuantityLabel != null)
            {
                NMenuManager.Manager.FireMenuParticles(DescriptionLabel.gameObject.transform.position + new Vector3(0f, 0f, -.05f));
            }
            else
            {
                NMenuManager.Manager.FireMenuParticles(DescriptionLabel.gameObject.transform.position + new Vector3(0f, 0f, -.05f));
            }
        }

    }
    /// <summary>
    /// Each product must have ParentObject assigned, because Start calls FindChildren and
    /// subscribes to OnClickHandler on every one of these.
    /// </summary>
    [SerializeField]
    public StoreProduct DoubleCoinsProduct;
    [SerializeField]
    public StoreProduct SlowTimeProduct;
    [SerializeField]
    public StoreProduct SprintProduct;
    [SerializeField]
    public StoreProduct InvincibilityProduct;
    [SerializeField]
    public StoreProduct CoinMultiplierProduct;
    [SerializeField]
    public StoreProduct MagnetProduct;
    [SerializeField]
    public StoreProduct MultiCoinProduct;
    [SerializeField]
    public StoreProduct DoubleJumpProduct;
    [SerializeField]
    public StoreProduct ResurrectionProduct;
    [SerializeField]
    public StoreProduct SuperResurrectionProduct;
    [SerializeField]
    public StoreProduct BoostProduct;
    [SerializeField]
    public StoreProduct SuperBoostProduct;
    [SerializeField]
    public StoreProduct PermaDoubleJumpProduct;
    [SerializeField]
    public StoreProduct PermaBoostProduct;
    [SerializeField]
    public StoreProduct PermaSuperBoostProduct;
    [SerializeField]
    public StoreProduct MysteryBoxProduct;
    [SerializeField]
    public StoreProduct MysteryBoxProductMore;
    
    [SerializeField]
    public ButtonEventHandler CostumesButtonHandler;

    /// <summary>
    /// Plain assignment, so whichever store instance ran Awake last is the handler the double-coins
    /// purchase calls back.
    /// </summary>
    private void Awake()
    {
        //Register for the Double Coin IAP callback
        AVInAppUnity.DoubleCoinsPurchase.OnBought = OnDoubleCoinsIAPPurchased;
    }

    /// <summary>
    /// Sets the scroll panel's clip range to a y centre of 25 and a height of 750, and moves the
    /// panel to world y 0. It then wires every button. FindChildren must come before each
    /// subscription because it assigns OnClickHandler. Start runs once per instance, so each
    /// handler is added once.
    /// </summary>
    private void Start()
    {
        //Set our scrollable panel to display the entire scroll-area
        var scrollPanel = ScrollPanel.GetComponent<UIPanel>();
        var clipping = scrollPanel.clipRange;
        clipping.w = 750;
        clipping.y = 25;
        var pos = ScrollPanel.transform.position;
        pos.y = 0;
        ScrollPanel.transform.position = pos;
        scrollPanel.clipRange = clipping;

        BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
        MoreCoinsButton.GetComponent<ButtonEventHandler>().onTouchUpInside += MoreCoinsButtonOnClick;
        FreeCoinsButton.onTouchUpInside += FreeCoinsButtonOnClick;
        MoreGamesButton.onTouchUpInside += OnMoreGamesClick;

        DoubleCoinsProduct.FindChildren();
        DoubleCoinsProduct.OnClickHandler.onTouchUpInside += DoubleCoinsButtonOnClick;

        SlowTimeProduct.FindChildren();
        SlowTimeProduct.OnClickHandler.onTouchUpInside += SlowTimeButtonOnClick;

        SprintProduct.FindChildren();
        SprintProduct.OnClickHandler.onTouchUpInside += SprintButtonOnClick;

        InvincibilityProduct.FindChildren();
        InvincibilityProduct.OnClickHandler.onTouchUpInside += InvincibilityButtonOnClick;

        CoinMultiplierProduct.FindChildren();
        CoinMultiplierProduct.OnClickHandler.onTouchUpInside += CoinMultiplierButtonOnClick;

        MagnetProduct.FindChildren();
        MagnetProduct.OnClickHandler.onTouchUpInside += MagnetButtonOnClick;

        MultiCoinProduct.FindChildren();
        MultiCoinProduct.OnClickHandler.onTouchUpInside += MultiCoinsButtonOnClick;

        DoubleJumpProduct.FindChildren();
        DoubleJumpProduct.OnClickHandler.onTouchUpInside += DoubleJumpButtonOnClick;

        ResurrectionProduct.FindChildren();
        ResurrectionProduct.OnClickHandler.onTouchUpInside += ResurrectionButtonOnClick;

        SuperResurrectionProduct.FindChildren();
        SuperResurrectionProduct.OnClickHandler.onTouchUpInside += SuperResurrectionButtonOnClick;

        BoostProduct.FindChildren();
        BoostProduct.OnClickHandler.onTouchUpInside += BoostButtonOnClick;

        SuperBoostProduct.FindChildren();
        SuperBoostProduct.OnClickHandler.onTouchUpInside += SuperBoostButtonOnClick;

        PermaDoubleJumpProduct.FindChildren();
        PermaDoubleJumpProduct.OnClickHandler.onTouchUpInside += PermaDoubleJumpButtonOnClick;

        PermaBoostProduct.FindChildren();
        PermaBoostProduct.OnClickHandler.onTouchUpInside += PermaBoostButtonOnClick;

        PermaSuperBoostProduct.FindChildren();
        PermaSuperBoostProduct.OnClickHandler.onTouchUpInside += PermaSuperBoostButtonOnClick;

        MysteryBoxProduct.FindChildren();
        MysteryBoxProduct.OnClickHandler.onTouchUpInside += MysteryBoxButtonOnClick;

        MysteryBoxProductMore.FindChildren();
        MysteryBoxProductMore.OnClickHandler.onTouchUpInside += MysteryBoxMoreButtonOnClick;

        CostumesButtonHandler.onTouchUpInside += OnCostumesButtonPress;

        // These two descriptions are fixed and set only here. The tiered upgrade descriptions are
        // rebuilt on every Show.
        DoubleJumpProduct.DescriptionLabel.text = "Press arrow-up while jumping" + Environment.NewLine + "for an extra jump in mid-air";
        ResurrectionProduct.DescriptionLabel.text = "Lasts for 30 seconds." + Environment.NewLine + "Press space to activate.";
    }

    /// <summary>
    /// Has no m_Animating guard and no slide-out, so the link opens at once even mid-animation.
    /// </summary>
    void OnMoreGamesClick(object sender, EventArgs e)
    {
        MenuWebBranding.OpenBox10Link();
    }

    /// <summary>
    /// The sound plays at once. The costume panel switch and its tracking event wait until
    /// AnimatedHide has moved the store off screen.
    /// </summary>
    void OnCostumesButtonPress(object sender, EventArgs e)
    {
        if (m_Animating)
            return;

        AudioManager.PlayMenuForward();
        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.DisplayCostumePanel();
            Flurry.TrackEvent("OpenCostumes", "Store", "Location");
        }));
    }

    /// <summary>
    /// Order matters here. The double-coins row is deactivated before ScrollTable.Reposition so the
    /// rows lay out without it. The tiered rows are refreshed before UpdateConsumables, which then
    /// repositions their coin icons again. The free-coins, more-coins and alert widgets are
    /// switched off on every Show.
    /// </summary>
    public override void Show()
    {
        base.Show();

        NGUITools.SetActive(ScrollPanel, true);

        NGUITools.SetActive(DoubleCoinsProduct.ParentObject.gameObject, false);
        ScrollTable.Reposition();

        UpdateSlowTimeProduct();
        UpdateSprintProduct();
        UpdateInvincibilityProduct();
        UpdateCoinMultiplierProduct();
        UpdateMagnetProduct();
        UpdateMultiCoinsProduct();

        UpdateConsumables();

        // Runs against the row deactivated above, so its fully-upgraded state is ready if the row
        // is shown again.
        UpdateDoubleCoinsProduct();

        AVAdwhirlManager.Instance.HideAdvert();

        CheckForStoreBasedAchievements();
        StartCoroutine(AnimatedShow());

        NGUITools.SetActive(FreeCoinsButton.gameObject, false);
        NGUITools.SetActive(MoreCoinsButton.gameObject, false);
        NGUITools.SetActive(StoreAlert.gameObject, false);

        // With the portal build constant set, the more-games and back buttons move to fixed spots
        // in place of their scene layout.
        if (GameConstants.CompileForKibaWebPortal)
        {
            MoreGamesButton.transform.localPosition = new Vector3(-105f, 70f, -2);
            BackButton.transform.localPosition = new Vector3(229f, 70f, -2);
        }
    }

    /// <summary>
    /// Sets the vertical drag amount as position times a fixed scale, so position 1000 gives
    /// 0.2752546 and position 0 gives 0. It then snaps the panel to x −160, with y the negative of
    /// the clip centre.
    /// </summary>
    public void ScrollToPosition(int position)
    {
        var uiDragPanel = ScrollPanel.GetComponent<UIDraggablePanel>();
        uiDragPanel.SetDragAmount(0f, 0.0002752546f * position, true);
        ScrollPanel.transform.localPosition = new Vector3(-160f, -ScrollPanel.GetComponent<UIPanel>().clipRange.y, 0f);
    }

    /// <summary>
    /// Snaps both groups off screen and slides the scroll area in. After a 0.0667 s stagger it
    /// slides the button bar in. m_Animating is cleared only after the second tween's full
    /// duration.
    /// </summary>
    IEnumerator AnimatedShow()
    {
        m_Animating = true;

        ResetTransformsForAnimation();

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, Vector3.zero);
        yield return new WaitForSeconds(0.06666667f);
        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, Vector3.zero);
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }

    /// <summary>
    /// These start positions are exactly the targets AnimatedHide moves to, so show and hide mirror
    /// each other.
    /// </summary>
    void ResetTransformsForAnimation()
    {
        ButtonParentObject.transform.localPosition = new Vector3(0f, -240f, 0f);

        ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
    }

    /// <summary>
    /// Reverses AnimatedShow: the button bar drops first, then the scroll area slides off.
    /// finishAction runs only after both tweens and while m_Animating is still true. The flag is
    /// cleared last, after the achievement check.
    /// </summary>
    IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0f, -240f, 0f));
        yield return new WaitForSeconds(0.06666667f);
        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        finishAction();
        CheckForStoreBasedAchievements();

        m_Animating = false;
    }

    /// <summary>
    /// Key value 1 means double coins are owned, which shows the row as fully upgraded. Any other
    /// value leaves the row as it is, and nothing here reverts an owned state.
    /// </summary>
    private void UpdateDoubleCoinsProduct()
    {
        bool notPurchased = PlayerData.GetIntSecure("dblCoins") != 1;
        if (!notPurchased)
        {
            DoubleCoinsProduct.SetTextAsFullyUpgraded();
        }
    }

    /// <summary>
    /// The level indexes both the price table and the length table, so each table needs an entry
    /// for every level from 0 to UpgradeMaxLevel. SetPrice runs before SetLevel, so at the maximum
    /// level SetLevel's SetPrice(0) overrides the price. The length is cast to int, so 7.9 shows as
    /// "7 seconds".
    /// </summary>
    private void UpdateSlowTimeProduct()
    {
        int slowTimeLevel = PlayerData.TimeSlow;
        SlowTimeProduct.SetPrice(PlayerData.TimeSlowPrices[slowTimeLevel]);
        if (slowTimeLevel == 0)
        {
            SlowTimeProduct.DescriptionLabel.text = "Unlock the Time Slow powerup." + Environment.NewLine + "Slows time when picked up.";
        }
        else
        {
            SlowTimeProduct.DescriptionLabel.text = "Slows time when picked up." + Environment.NewLine + "Slows time for " + ((int)PlayerData.TimeSlowLengths[slowTimeLevel]) + " seconds.";
        }
        SlowTimeProduct.SetLevel(slowTimeLevel);
    }

    /// <summary>
    /// Same pattern as UpdateSlowTimeProduct, with the distance table shown in meters. Level 0
    /// shows the unlock text.
    /// </summary>
    private void UpdateSprintProduct()
    {
        int sprintLevel = PlayerData.Sprint;
        SprintProduct.SetPrice(PlayerData.SprintPrices[sprintLevel]);
        if (sprintLevel == 0)
        {
            SprintProduct.DescriptionLabel.text = "Unlock the Sprint pickup." + Environment.NewLine + "Be invincible and move quickly.";
        }
        else
        {
            SprintProduct.DescriptionLabel.text = "Sprint on pickup." + Environment.NewLine + "Lasts for " + PlayerData.SprintDistances[sprintLevel] + " meters.";
        }
        SprintProduct.SetLevel(sprintLevel);
    }

    /// <summary>
    /// Same pattern, using the invincibility price and distance tables. Each needs an entry for
    /// levels 0 through UpgradeMaxLevel.
    /// </summary>
    private void UpdateInvincibilityProduct()
    {
        int invincibilityLevel = PlayerData.Invincibility;
        InvincibilityProduct.SetPrice(PlayerData.InvincibilityPrices[invincibilityLevel]);
        if (invincibilityLevel == 0)
        {
            InvincibilityProduct.DescriptionLabel.text = "Unlock the Invincibility pickup." + Environment.NewLine + "Bypass any obstacle while in use.";
        }
        else
        {
            InvincibilityProduct.DescriptionLabel.text = "Become invincible on pickup." + Environment.NewLine + "Lasts for " + PlayerData.InvincibilityDistances[invincibilityLevel] + " meters.";
        }
        InvincibilityProduct.SetLevel(invincibilityLevel);
    }

    private void UpdateCoinMultiplierProduct()
    {
        int coinMultiLevel = PlayerData.CoinMultiplier;
        CoinMultiplierProduct.SetPrice(PlayerData.CoinMultiplierPrices[coinMultiLevel]);
        if (coinMultiLevel == 0)
        {
            CoinMultiplierProduct.DescriptionLabel.text = "Unlock the Coin Multiplier pickup." + Environment.NewLine + "Multiplies current coins when used.";
        }
        else
        {
            // The multiplier is shown as a rounded percentage, so an amount of 1.5 reads "150%".
            CoinMultiplierProduct.DescriptionLabel.text = "Multiply coins on pickup." + Environment.NewLine + "Multiplies by " + Mathf.RoundToInt(PlayerData.CoinMultiplierAmounts[coinMultiLevel] * 100).ToString() + "%.";
        }
        CoinMultiplierProduct.SetLevel(coinMultiLevel);
    }

    /// <summary>
    /// Same pattern, with the magnet length truncated to whole seconds.
    /// </summary>
    private void UpdateMagnetProduct()
    {
        int magnetLevel = PlayerData.Magnet;
        MagnetProduct.SetPrice(PlayerData.MagnetPrices[magnetLevel]);
        if (magnetLevel == 0)
        {
            MagnetProduct.DescriptionLabel.text = "Unlock the Magnet powerup." + Environment.NewLine + "Draws coins towards you.";
        }
        else
        {
            MagnetProduct.DescriptionLabel.text = "Draws coins to you when picked up." + Environment.NewLine + "Active for " + ((int)PlayerData.MagnetLengths[magnetLevel]) + " seconds.";
        }
        MagnetProduct.SetLevel(magnetLevel);
    }

    private void UpdateMultiCoinsProduct()
    {
        // Copies the saved level into GameData on every refresh, including right after a purchase,
        // so GameData holds the current level.
        GameData.TripleValueLevel = PlayerData.TripleValue;
        int tripleValueLevel = PlayerData.TripleValue;
        MultiCoinProduct.SetPrice(PlayerData.TripleValuePrices[tripleValueLevel]);
        // Only levels 0 to 10 have text. Any other level leaves whatever description the label
        // already held.
        switch (tripleValueLevel)
        {
            case 0:
                MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 2,000m."; break;
            case 1:
                MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 2,000m."; break;
            case 2:
                MultiCoinProduct.DescriptionLabel.text = "Adds double value coins\nafter 1,500m."; break;
            case 3:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 2,000m."; break;
            case 4:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,500m."; break;
            case 5:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m."; break;
            case 6:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 750m."; break;
            case 7:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 500m."; break;
            case 8:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m."; break;
            case 9:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m."; break;
            case 10:
                MultiCoinProduct.DescriptionLabel.text = "Adds triple value coins\nafter 1,000m."; break;
        }
        MultiCoinProduct.SetLevel(tripleValueLevel);
    }

    /// <summary>
    /// Rebuilds the quantity labels, where a permanent flag of 1 shows "UNLIMITED". It prices or
    /// completes the three permanent rows and the two mystery boxes. Then it repositions the coin
    /// icons: the tiered rows use the default spacing and the consumable and permanent rows use
    /// superhackyMove. The consumable rows' prices are never written in this class, only
    /// repositioned.
    /// </summary>
    private void UpdateConsumables()
    {
        // These five rows must have a QuantityLabel child, because it is dereferenced without a
        // null check.
        DoubleJumpProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaDoubleJump == 1 ? "UNLIMITED" : PlayerData.DoubleJump.ToString("N0"));
        ResurrectionProduct.QuantityLabel.text = "QUANTITY: " + PlayerData.Resurrection.ToString("N0");
        SuperResurrectionProduct.QuantityLabel.text = "QUANTITY: " + PlayerData.SuperResurrection.ToString("N0");
        BoostProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaBoost == 1 ? "UNLIMITED" : PlayerData.Boost.ToString("N0"));
        SuperBoostProduct.QuantityLabel.text = "QUANTITY: " + (PlayerData.PermaSuperBoost == 1 ? "UNLIMITED" : PlayerData.SuperBoost.ToString("N0"));

        if (PlayerData.PermaDoubleJump == 1)
        {
            // The price is cleared first, and SetTextAsFullyUpgraded then hides the price label
            // and coin icon.
            PermaDoubleJumpProduct.SetPrice(0);
            PermaDoubleJumpProduct.SetTextAsFullyUpgraded();
        }
        else
        {
            PermaDoubleJumpProduct.SetPrice(PlayerData.PermaDoubleJumpPrice);
        }

        if (PlayerData.PermaBoost == 1)
        {
            PermaBoostProduct.SetPrice(0);
            PermaBoostProduct.SetTextAsFullyUpgraded();
        }
        else
        {
            PermaBoostProduct.SetPrice(PlayerData.PermaBoostPrice);
        }

        if (PlayerData.PermaSuperBoost == 1)
        {
            PermaSuperBoostProduct.SetPrice(0);
            PermaSuperBoostProduct.SetTextAsFullyUpgraded();
        }
        else
        {
            PermaSuperBoostProduct.SetPrice(PlayerData.PermaSuperBoostPrice);
        }

        MysteryBoxProduct.SetPrice(PlayerData.MysteryBoxPrice);
        MysteryBoxProductMore.SetPrice(PlayerData.MysteryBoxMorePrice);

        SlowTimeProduct.AdjustCoinIcon();
        SprintProduct.AdjustCoinIcon();
        InvincibilityProduct.AdjustCoinIcon();
        CoinMultiplierProduct.AdjustCoinIcon();
        MagnetProduct.AdjustCoinIcon();
        MultiCoinProduct.AdjustCoinIcon();

        DoubleJumpProduct.AdjustCoinIcon(true);
        ResurrectionProduct.AdjustCoinIcon(true);
        SuperResurrectionProduct.AdjustCoinIcon(true);
        BoostProduct.AdjustCoinIcon(true);
        SuperBoostProduct.AdjustCoinIcon(true);
        PermaDoubleJumpProduct.AdjustCoinIcon(true);
        PermaBoostProduct.AdjustCoinIcon(true);
        PermaSuperBoostProduct.AdjustCoinIcon(true);
    }

    /// <summary>
    /// Runs on every Show and after every AnimatedHide, so achievements tied to store state are
    /// checked both on arriving at and leaving the store.
    /// </summary>
    private void CheckForStoreBasedAchievements()
    {
        AchievementData.CheckAchievements();
    }


    /// <summary>
    /// Only starts the in-app purchase request when the purchase singleton exists. Ownership and
    /// the UI change happen later in OnDoubleCoinsIAPPurchased.
    /// </summary>
    private void DoubleCoinsButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuForward();

        if (AVInAppUnity.Instance != null)
        {
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.DoubleCoinsPurchase);
        }
    }

    /// <summary>
    /// Returns at once if double coins are already owned, so a repeated callback does not replay
    /// the sound, re-save, re-track or re-show the message. The flag is saved before the row
    /// refresh and the message box.
    /// </summary>
    private void OnDoubleCoinsIAPPurchased()
    {
        if (PlayerData.GetIntSecure("dblCoins") == 1)
            return;

        AudioManager.PlayShopUpgrade();
        PlayerData.SetIntSecure("dblCoins", 1);
        PlayerData.SaveAll();
        Flurry.TrackEvent("PurchaseMade", "Double Coins", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");

        UpdateDoubleCoinsProduct();

        AVMsgBox.Show("Double Coins", "You'll now receive double coins when collecting them in-game!");
    }

    /// <summary>
    /// Blocks levels at or above the maximum: with UpgradeMaxLevel 5, levels 0 to 4 can be bought
    /// and level 5 is refused. The price is read before the increment, and the level rises only
    /// when the result is HAS_ENOUGH_GOLD. Tracking then records the new level with the price paid,
    /// so buying at level 2 records level 3.
    /// </summary>
    private void SlowTimeButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.TimeSlow > GameConstants.UpgradeMaxLevel - 1)
            return;

        int slowPrice = PlayerData.TimeSlowPrices[PlayerData.TimeSlow];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(slowPrice);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.TimeSlow++;
        PlayerData.SaveAll();
        UpdateSlowTimeProduct();
        SlowTimeProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.TimeSlow, "SlowTime", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.TimeSlow, "Slow Time", slowPrice);
    }

    /// <summary>
    /// Same maximum-level guard, spend check, save, refresh and tracking order as
    /// SlowTimeButtonOnClick.
    /// </summary>
    private void SprintButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.Sprint > GameConstants.UpgradeMaxLevel - 1)
            return;

        int price = PlayerData.SprintPrices[PlayerData.Sprint];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.Sprint++;
        PlayerData.SaveAll();
        UpdateSprintProduct();
        SprintProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.Sprint, "Sprint", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.Sprint, "Sprint", price);
    }

    /// <summary>
    /// Same order as SlowTimeButtonOnClick. The increment comes before UpdateInvincibilityProduct
    /// so the row shows the new level's price and distance.
    /// </summary>
    private void InvincibilityButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.Invincibility > GameConstants.UpgradeMaxLevel - 1)
            return;

        int price = PlayerData.InvincibilityPrices[PlayerData.Invincibility];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.Invincibility++;
        PlayerData.SaveAll();
        UpdateInvincibilityProduct();
        InvincibilityProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.Invincibility, "Invincibility", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.Invincibility, "Invincibility", price);
    }

    /// <summary>
    /// Same order. The price for the current level is captured before the increment so tracking
    /// reports what was spent.
    /// </summary>
    private void CoinMultiplierButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.CoinMultiplier > GameConstants.UpgradeMaxLevel - 1)
            return;

        int price = PlayerData.CoinMultiplierPrices[PlayerData.CoinMultiplier];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.CoinMultiplier++;
        PlayerData.SaveAll();
        UpdateCoinMultiplierProduct();
        CoinMultiplierProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.CoinMultiplier, "Coin Multiplier", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.CoinMultiplier, "Coin Multiplier", price);
    }

    /// <summary>
    /// Same order as the other tiered upgrade handlers.
    /// </summary>
    private void MagnetButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.Magnet > GameConstants.UpgradeMaxLevel - 1)
            return;

        int price = PlayerData.MagnetPrices[PlayerData.Magnet];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.Magnet++;
        PlayerData.SaveAll();
        UpdateMagnetProduct();
        MagnetProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.Magnet, "Magnet", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.Magnet, "Magnet", price);
    }

    /// <summary>
    /// Same order. UpdateMultiCoinsProduct also pushes the new level into
    /// GameData.TripleValueLevel.
    /// </summary>
    private void MultiCoinsButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.TripleValue > GameConstants.UpgradeMaxLevel - 1)
            return;

        int price = PlayerData.TripleValuePrices[PlayerData.TripleValue];
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.TripleValue++; 
        PlayerData.SaveAll();
        UpdateMultiCoinsProduct();
        MultiCoinProduct.FireParticles();
        Flurry.TrackEvent("PowerupBoughtLevel" + PlayerData.TripleValue, "Multi Coins", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackUpgradeStorePurchase(PlayerData.TripleValue, "Multi Coins", price);
    }

    /// <summary>
    /// Refused once the permanent double jump is owned, since the quantity then reads "UNLIMITED".
    /// Each successful purchase adds one at a flat price.
    /// </summary>
    private void DoubleJumpButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaDoubleJump != 0)
            return;

        int price = PlayerData.DoubleJumpPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.DoubleJump++;
        PlayerData.SaveAll();
        UpdateConsumables();
        DoubleJumpProduct.FireParticles();
        Flurry.TrackEvent("ConsumableBought", "Double Jump", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackConsumableStorePurchase("Double Jump", price);
    }

    /// <summary>
    /// No ownership guard. Every successful purchase adds one resurrection at the flat price.
    /// </summary>
    private void ResurrectionButtonOnClick(object sender, EventArgs e)
    {
        int price = PlayerData.ResurrectionPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.Resurrection++;
        PlayerData.SaveAll();
        UpdateConsumables();
        ResurrectionProduct.FireParticles();
        Flurry.TrackEvent("ConsumableBought", "Resurrection", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackConsumableStorePurchase("Resurrection", price);
    }

    /// <summary>
    /// Same as ResurrectionButtonOnClick, using the super resurrection count and price.
    /// </summary>
    private void SuperResurrectionButtonOnClick(object sender, EventArgs e)
    {
        int price = PlayerData.SuperResurrectionPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.SuperResurrection++;
        PlayerData.SaveAll();
        UpdateConsumables();
        SuperResurrectionProduct.FireParticles();
        Flurry.TrackEvent("ConsumableBought", "Super Resurrection", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackConsumableStorePurchase("Super Resurrection", price);
    }

    /// <summary>
    /// Refused once the permanent boost is owned. Otherwise it adds one boost.
    /// </summary>
    private void BoostButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaBoost != 0)
            return;

        int price = PlayerData.BoostPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.Boost++;
        PlayerData.SaveAll();
        UpdateConsumables();
        BoostProduct.FireParticles();
        Flurry.TrackEvent("ConsumableBought", "Boost", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackConsumableStorePurchase("Boost", price);
    }

    /// <summary>
    /// Refused once the permanent super boost is owned. Otherwise it adds one super boost.
    /// </summary>
    private void SuperBoostButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaSuperBoost != 0)
            return;

        int price = PlayerData.SuperBoostPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.SuperBoost++;
        PlayerData.SaveAll();
        UpdateConsumables();
        SuperBoostProduct.FireParticles();
        Flurry.TrackEvent("ConsumableBought", "Super Boost", "Item", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackConsumableStorePurchase("Super Boost", price);
    }

    /// <summary>
    /// Buyable only from 0. The increment makes the flag 1, which UpdateConsumables reads as owned
    /// and turns into "UNLIMITED" with a completed row.
    /// </summary>
    private void PermaDoubleJumpButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaDoubleJump != 0)
            return;

        int price = PlayerData.PermaDoubleJumpPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.PermaDoubleJump++;
        PlayerData.SaveAll();
        UpdateConsumables();
        PermaDoubleJumpProduct.FireParticles();
        Flurry.TrackEvent("PermaDoubleJumpBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackPermanentStorePurchase("Permanent Double Jump", price);
    }

    /// <summary>
    /// Same one-time purchase as PermaDoubleJumpButtonOnClick, for the boost flag.
    /// </summary>
    private void PermaBoostButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaBoost != 0)
            return;

        int price = PlayerData.PermaBoostPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.PermaBoost++;
        PlayerData.SaveAll();
        UpdateConsumables();
        PermaBoostProduct.FireParticles();
        Flurry.TrackEvent("PermaBoostBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackPermanentStorePurchase("Permanent Boost", price);
    }

    /// <summary>
    /// Same one-time purchase, for the super boost flag.
    /// </summary>
    private void PermaSuperBoostButtonOnClick(object sender, EventArgs e)
    {
        if (PlayerData.PermaSuperBoost != 0)
            return;

        int price = PlayerData.PermaSuperBoostPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        PlayerData.PermaSuperBoost++;
        PlayerData.SaveAll();
        UpdateConsumables();
        PermaSuperBoostProduct.FireParticles();
        Flurry.TrackEvent("PermaSuperBoostBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackPermanentStorePurchase("Permanent Super Boost", price);
    }

    /// <summary>
    /// Changes nothing in PlayerData here; after the spend check succeeds, opening the box is
    /// handed to DisplayMysteryBox. This handler does not set boughtAmount.
    /// </summary>
    private void MysteryBoxButtonOnClick(object sender, EventArgs e)
    {
        int price = PlayerData.MysteryBoxPrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        NMenuManager.Manager.DisplayMysteryBox();
        Flurry.TrackEvent("MysteryBoxBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackPermanentStorePurchase("Mystery Box", price);
    }

    private void MysteryBoxMoreButtonOnClick(object sender, EventArgs e)
    {
        int price = PlayerData.MysteryBoxMorePrice;
        var result = NMenuManager.Manager.CanSpendAmountAndPurchase(price);
        if (result != NMenuManager.PurchaseResult.HAS_ENOUGH_GOLD)
            return;

        // Set before DisplayMysteryBox so the mystery menu already holds 10 when it is shown.
        NMenuManager.Manager.GetMysteryMenu().boughtAmount = 10;
        NMenuManager.Manager.DisplayMysteryBox();
        Flurry.TrackEvent("MysteryBoxBought", PlayerData.NumTimesPlayedBracketed, "Total Runs");
        GoogleAnalytics.TrackPermanentStorePurchase("Mystery Box", price);
    }

    /// <summary>
    /// The menu-forward sound plays once on the tap and again after the offer wall is displayed.
    /// </summary>
    private void FreeCoinsButtonOnClick(object sender, EventArgs e)
    {
        if (m_Animating)
            return;

        AudioManager.PlayMenuForward();

        StartCoroutine(AnimatedHide(() =>
        {
            NMenuManager.Manager.DisplayOfferWall();
            AudioManager.PlayMenuForward();
        }));
    }

    private void MoreCoinsButtonOnClick(object sender, EventArgs e)
    {
        // Logged even when the tap is ignored because an animation is running.
        AVDebug.Log("MoreCoinsButtonOnClick");

        if (!m_Animating)
        {
            AudioManager.PlayMenuForward();

            AVDebug.Log("Starting MoreCoinsButtonOnClick Coroutine");
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.DisplayMoreCoinsMenu();
                Flurry.TrackEvent("OpenMoreCoins", "Store", "Location", "Button", "Reason");
                AVDebug.Log("Hiding store screen");
                GoogleAnalytics.TrackMoreCoinsScreenOpenLocation("Store Button");
            }));
        }
    }

    /// <summary>
    /// PopMenu runs only after AnimatedHide finishes, so the store is off screen before the
    /// previous menu returns.
    /// </summary>
    private void BackButtonOnClick(object sender, EventArgs e)
    {
        if (!m_Animating)
        {
            AudioManager.PlayMenuBack();
            StartCoroutine(AnimatedHide(() =>
            {
                NMenuManager.Manager.PopMenu();
            }));
        }
    }
    #region IMenu Implementation
    /// <summary>
    /// Sends the platform back action through BackButtonOnClick. The null sender and args are
    /// unused, and the m_Animating guard still applies.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }
    #endregion

    public override string ToString()
    {
        return string.Format("Store");
    }

}
