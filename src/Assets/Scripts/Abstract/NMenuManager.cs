using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu controller built on a stack: the top entry is the menu on screen, and Escape or P is routed
/// to it. Awake publishes the instance through the static Manager.
/// </summary>
public class NMenuManager : IMenuManager
{
    public enum PurchaseResult
    {
        HAS_ENOUGH_GOLD = 0,
        HAS_ENOUGH_GEMS = 1,
        NO_CURRENCY     = 2
    };

    public static NMenuManager Manager;

    public Stack<IMenu> MenuStack = new Stack<IMenu>();

    private MenuAchievements m_MenuAchievements;

    private MenuDailyTask m_MenuDailyTask;

    private MenuDeath m_MenuDeath;

    private MenuMain m_MenuMain;

    private MenuMoreCoins m_MenuMoreCoins;

    private MenuMissions m_MenuMissions;

    private MenuOptions m_MenuOptions;

    private MenuPause m_MenuPause;

    private MenuPlay m_MenuPlay;

    private MenuStore m_MenuStore;

    private MenuDynamicAd m_MenuDynamicAd;

    private MenuResurrection m_MenuResurrection;

    private MenuFreeGemsInfoPanel m_MenuFreeGemsInfo;

    private BarbarianInfoPanel m_MenuBarbarianInfo;
    
    private MenuCostume m_MenuCostume;

    private MenuXmas12Days m_Xmas12DaysMenu;

    private MenuCupid m_CupidMenu;

    private MenuEasterBunny m_EasterBunnyMenu;

    private EasterBunnyInfoPanel m_EasterBunnyMenuInfo;

    private MenuPromotion m_PromotionMenu;

    private MenuWhatsNew m_Whatsnew;

    private MenuOfferWall m_OfferWall;

    public MenuMysteryBox m_MysteryBoxMenu;

    public MenuCollectables m_CollectablesMenu;

    private MenuComingSoon m_ComingSoonMenu;

    private MenuMysteryPrize m_MysteryPrizeMenu;

    private MenuWebPopup m_WebPopupMenu;

    public MenuDayPromo m_FootballMenu;

    public MenuDayPromo m_IndiaMenu;

    private MenuWebBranding m_MenuWebBranding;

    private MenuGetJar m_MenuGetJar;

    public UIRoot uiRoot;

    public GameObject ShadowBackgroundObject;

    public GameObject ResurrectionWhitePanel;

    public GameObject ResurrectionWhiteBack;

    // Particles
    public ParticleSystem BuyParticles;

    public ParticleSystem SnowParticles;

    public GameObject preloaderDemo;

    // UI References
    public UIPanel DebugPanel;

    public UILabel DebugFPS;

    public GameObject CurrentCoinsObject;

    public UILabel CurrentCoinsLabel;

    public UISprite CurrentCoinsIcon;

    public GameObject CoinsGemsPanel2;

    public UILabel CurrentCoinsLabel2;

    public UILabel CurrentGemsLabel2;

    public UISprite CoinPlusIcon;

    public UISprite CurrentGemsIcon;

    public GameObject MissionProgressPanel;

    public GameObject GetJarDebugPanel;

    public GameObject DynamicAdPanel;

    public ButtonEventHandler CoinPressHandler;

    // Missions!
    [Serializable]
    public class MissionTabObject
    {
        public GameObject ParentObject;
        public UISprite   MissionIcon;
        public UISprite   CoinIcon;
        public UISlider   ProgressBar;
        public UILabel    Description;
        public UILabel    FinishMission;
        public UILabel    MoneyAmount;
        public UILabel    Progress;
        public ButtonEventHandler FinishMissionButton;

        public void UpdateWithMission(Mission mission)
        {
            // A mission counts as complete once Progress reaches Goal. Only incomplete missions
            // show the skip price and coin icon.
            if (mission.Progress >= mission.Goal)
            {
                MissionIcon.spriteName     = "mission-icon2";
                FinishMission.text         = "MISSION" + System.Environment.NewLine + "COMPLETE";
                FinishMission.transform.localPosition = new Vector3(0.5f, -0.5f, 0f);
                MoneyAmount.gameObject.SetActive(false);
                CoinIcon.gameObject.SetActive(false);
            }
            else
            {
                MissionIcon.spriteName      = "mission-icon2b";
                FinishMission.text          = "SKIP MISSION";
                FinishMission.transform.localPosition = new Vector3(0.5f, -21.5f, 0f);
                MoneyAmount.gameObject.SetActive(true);
                MoneyAmount.text            = mission.Cost.ToString("N0");
                CoinIcon.gameObject.SetActive(true);
            }

            // Fraction of the goal reached, e.g. Goal 50 and Progress 20 give 0.4. It goes above 1
            // if Progress passes Goal.
            float progressValue = 1.0f / mission.Goal * mission.Progress;
            ProgressBar.sliderValue     = progressValue;
            Description.text            = Mission.GenerateDescriptionFromMission(mission);
            Progress.text               = mission.Progress.ToString("N0") + " / " + mission.Goal.ToString("N0");
        }
    }

    public MissionTabObject[] MissionTabs;
    public bool               MissionsAnimating = false;

    private void Awake()
    {
        // Set first so code run from the calls below can already reach the manager through
        // Manager.
        Manager = this;

        DrawingSettings.DetectDimensions();

        XmasDaysData.LoadData();

        AVPushNotificationManager.Instance.OnStart();

        // Every menu reference must be found before the first PushMenu, because ShowMenu uses
        // m_MenuWebBranding on every show.
        m_MenuAchievements  = (MenuAchievements) GameObject.FindObjectOfType(typeof(MenuAchievements));
        m_MenuDailyTask     = (MenuDailyTask) GameObject.FindObjectOfType(typeof(MenuDailyTask));
        m_MenuDeath         = (MenuDeath) GameObject.FindObjectOfType(typeof(MenuDeath));
        m_MenuMain          = (MenuMain) GameObject.FindObjectOfType(typeof(MenuMain));
        m_MenuMoreCoins     = (MenuMoreCoins) GameObject.FindObjectOfType(typeof(MenuMoreCoins));
        m_MenuMissions      = (MenuMissions) GameObject.FindObjectOfType(typeof(MenuMissions));
        m_MenuOptions       = (MenuOptions) GameObject.FindObjectOfType(typeof(MenuOptions));
        m_MenuPlay          = (MenuPlay) GameObject.FindObjectOfType(typeof(MenuPlay));
        m_MenuStore         = (MenuStore) GameObject.FindObjectOfType(typeof(MenuStore));
        m_MenuPause         = (MenuPause) GameObject.FindObjectOfType(typeof(MenuPause));
        m_MenuDynamicAd     = (MenuDynamicAd) GameObject.FindObjectOfType(typeof(MenuDynamicAd));
        m_MenuResurrection  = (MenuResurrection) GameObject.FindObjectOfType(typeof(MenuResurrection));
        m_MenuFreeGemsInfo  = (MenuFreeGemsInfoPanel) GameObject.FindObjectOfType(typeof(MenuFreeGemsInfoPanel));
        m_MenuBarbarianInfo = (BarbarianInfoPanel) GameObject.FindObjectOfType(typeof(BarbarianInfoPanel));
        m_MenuCostume       = (MenuCostume)GameObject.FindObjectOfType(typeof(MenuCostume));
        m_Xmas12DaysMenu    = (MenuXmas12Days) GameObject.FindObjectOfType(typeof(MenuXmas12Days));
        m_CupidMenu         = (MenuCupid) GameObject.FindObjectOfType(typeof(MenuCupid));
        m_EasterBunnyMenu   = (MenuEasterBunny) GameObject.FindObjectOfType(typeof(MenuEasterBunny));
        m_EasterBunnyMenuInfo = (EasterBunnyInfoPanel) GameObject.FindObjectOfType(typeof(EasterBunnyInfoPanel));
        m_PromotionMenu     = (MenuPromotion) GameObject.FindObjectOfType(typeof(MenuPromotion));
        m_Whatsnew          = (MenuWhatsNew) GameObject.FindObjectOfType(typeof(MenuWhatsNew));
        m_OfferWall         = (MenuOfferWall) GameObject.FindObjectOfType(typeof(MenuOfferWall));
        m_MysteryBoxMenu    = (MenuMysteryBox) GameObject.FindObjectOfType(typeof(MenuMysteryBox));
        m_ComingSoonMenu    = (MenuComingSoon) GameObject.FindObjectOfType(typeof(MenuComingSoon));
        m_MysteryPrizeMenu  = (MenuMysteryPrize) GameObject.FindObjectOfType(typeof(MenuMysteryPrize));
        m_WebPopupMenu      = (MenuWebPopup) GameObject.FindObjectOfType(typeof(MenuWebPopup));
        m_MenuWebBranding   = (MenuWebBranding) GameObject.FindObjectOfType(typeof(MenuWebBranding));
        m_MenuGetJar        = (MenuGetJar) GameObject.FindObjectOfType(typeof(MenuGetJar));

        // Hide all panels to be safe initially
        foreach (UIPanel panel in (UIPanel[])GameObject.FindObjectsOfType(typeof(UIPanel)))
        {
            // All panels start inactive so that only the menus pushed afterwards become visible.
            NGUITools.SetActive(panel.gameObject, false);
        }

        // MissionTabs needs at least three entries; tabs 0, 1 and 2 stand for missions A, B and C
        // of the current set.
        MissionTabs[0].FinishMissionButton.onTouchUpInside += FinishMissionAOnClick;
        MissionTabs[1].FinishMissionButton.onTouchUpInside += FinishMissionBOnClick;
        MissionTabs[2].FinishMissionButton.onTouchUpInside += FinishMissionCOnClick;

        CoinPressHandler.onTouchUpInside += OnCoinPressed;

        // Load game data and show main menu
        LoadGameData();
        DisplayMainMenu();
    }

    /// <summary>
    /// Local X at which mission tabs sit off screen; Start raises it for wide screens.
    /// </summary>
    public static float TabXOffscreenOffset = 768.0f;

    private void OnCoinPressed(object sender, EventArgs e)
    {
        // Peek needs a menu on the stack; the menu on top is reported as where the plus was
        // pressed.
        Flurry.TrackEvent("OpenMoreCoins", MenuStack.Peek().GetType().ToString(), "Location", "Plus Pressed", "Reason");
        GoogleAnalytics.TrackMoreCoinsScreenOpenLocation("Green Plus: " + MenuStack.Peek().GetType().ToString());

        AVAdwhirlManager.Instance.HideAdvert();
        DisplayMoreCoinsMenu();
    }

    void Start() 
    {
        PlayerData.SaveMeUpdate();
        CheckForFacebookConnection();

        // Keeps the tabs past the screen edge on wide displays, e.g. a width of 1280 raises the
        // offset to 1024.
        TabXOffscreenOffset = Mathf.Max(TabXOffscreenOffset, Screen.width / 1.25f);

        DebugPanel.gameObject.SetActive(true);

        if (Debug.isDebugBuild)
        {
            AVMsgBox.Show("Debug Mode!", 
                          "You're currently in development mode! " +
                          "In-App Purchases are free and there's a sweet FPS counter down the bottom left!");
        }
        else
        {
            // Release builds switch the debug panel off again right after it was activated above.
            DebugPanel.gameObject.SetActiveRecursively(false);
        }

        // Some tracking...
        int numTimesOpened = PlayerPrefs.GetInt("NumTimesOpenedApp", 0);
        // The launch count grows by one on every start and is saved at once, so the milestones
        // below fire once each.
        numTimesOpened++;

        // flurry event on 1st, 2nd, 5th, 10th, and 20th boot
        switch (numTimesOpened)
        {
            case 1: { Flurry.TrackEvent("Opened App", numTimesOpened.ToString(), "Number of times opened"); break; }
            case 2: { Flurry.TrackEvent("Opened App", numTimesOpened.ToString(), "Number of times opened"); break; }
            case 5: { Flurry.TrackEvent("Opened App", numTimesOpened.ToString(), "Number of times opened"); break; }
            case 10: { Flurry.TrackEvent("Opened App", numTimesOpened.ToString(), "Number of times opened"); break; }
            case 20: { Flurry.TrackEvent("Opened App", numTimesOpened.ToString(), "Number of times opened"); break; }
        }

        // set the TimesOpendApp pref and save them.
        PlayerPrefs.SetInt("NumTimesOpenedApp", numTimesOpened);
        PlayerPrefs.Save();

        if (AVUtility.IsIOSDeviceGash() || 
           (Application.platform == RuntimePlatform.Android && GameConstants.CompileForAmazonAppStore))
        {
            // Snow particles are turned off on these devices.
            SnowParticles.gameObject.SetActive(false);
        }

        if (SystemInfo.operatingSystem.Contains("Windows 8.1"))
        {
            // Pushed over the main menu that Awake already showed.
            Manager.DisplayFreeGemsInfoPanel();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            // Escape (the Android back key) or P goes to the top menu's own back handling; the
            // stack must not be empty.
            MenuStack.Peek().OnBackButtonPressed();
        }
    }

    void CheckForFacebookConnection()
    {
        if (Facebook.IsLoggedIn())
        {
            // Update leaderboard highscore KINGS!
            Facebook.Scores.RequestScores();
        }
    }

    void LoadGameData()
    {
        // Load save game data!
        AchievementData.LoadAchievements();

        GameData.LoadSavedData();
        GameData.CalculateMultiplier();

        GameData.OptionSensitivity  = PlayerData.Sensitivity;
        GameData.OptionSoundVolume  = PlayerData.Sound;
        GameData.OptionMusicVolume  = PlayerData.Music;
    }

    void SaveGameData()
    {
        // Save save game data!
        AchievementData.SaveAchievements();

        PlayerData.Sensitivity = GameData.OptionSensitivity;
        PlayerData.Sound = GameData.OptionSoundVolume;
        PlayerData.Music = GameData.OptionMusicVolume;
    }
    
    #region MenuManager Shared Methods
    
    public PurchaseResult CanSpendAmountAndPurchase(int moneyVal)
    {
        // Coins spent this way count toward SpendCoins missions by default.
        return CanSpendAmountAndPurchase(moneyVal, true);
    }

    public PurchaseResult CanSpendAmountAndPurchase(int moneyVal, bool spendInMoneyMission)
    {
        // Coins are deducted only when the balance covers the cost; otherwise the balance stays as
        // it was and the player is asked to get more coins. A cost of zero always succeeds.
        int currentBalance = PlayerData.Coins;

        if (currentBalance >= moneyVal)
        {
            currentBalance -= moneyVal;

            if (spendInMoneyMission)
            {
                // Mission progress is recorded and saved before the new balance is written.
                Mission.AddProgressToMissions(MissionType.SpendCoins, moneyVal);
                Mission.SaveAll();
            }

            PlayerData.Coins = currentBalance;
            // Kept equal to PlayerData.Coins so the displayed amount matches the stored balance.
            GameData.CoinsToSpend = currentBalance;

            UpdateMenuCoinDisplay();
            AudioManager.PlayShopUpgrade();

            return PurchaseResult.HAS_ENOUGH_GOLD;
        }

        AlertToMoreCoinsScreen();

        return PurchaseResult.NO_CURRENCY;
    }

    public PurchaseResult CanSpendGemAmountAndPurchase(int gemVal)
    {
        // Unlike coins, a gem shortfall only returns NO_CURRENCY and shows no prompt.
        int currentBalance = PlayerData.Gems;

        if (currentBalance >= gemVal)
        {
            currentBalance -= gemVal;

            PlayerData.Gems = currentBalance;
            GameData.GemsToSpend = currentBalance;

            UpdateMenuCoinDisplay();
            AudioManager.PlayShopUpgrade();

            return PurchaseResult.HAS_ENOUGH_GEMS;
        }

        return PurchaseResult.NO_CURRENCY;
    }

    private void AlertToMoreCoinsScreen()
    {
        AVMsgBox.Show("NOT ENOUGH COINS!", "You don't have enough coins to afford this. Do you want to get more coins?", AVMsgBoxType.YES_NO,
            delegate(AVMsgBoxResponse response)
            {
                if (response == AVMsgBoxResponse.YES)
                {
                    DisplayMoreCoinsMenu();
                }
            });
    }

    public void SkipMission(Mission missionToSkip)
    {
        // Only incomplete missions can be skipped. Passing false keeps the skip price from
        // counting toward SpendCoins missions.
        if (missionToSkip.Progress < missionToSkip.Goal && 
            CanSpendAmountAndPurchase(missionToSkip.Cost, false) == PurchaseResult.HAS_ENOUGH_GOLD)
        {
            missionToSkip.Progress = missionToSkip.Goal;
            // Both the missions menu and the manager's own tabs show mission state, so both are
            // refreshed.
            m_MenuMissions.UpdateAllMissionTabs();

            UpdateAllMissionTabs();

            Mission.SaveAll();
            PlayerData.SaveAll();

            Flurry.TrackEvent("MissionSkipped", missionToSkip.Name, "Name", MenuStack.Peek().GetType().ToString(), "Menu Name");
            GoogleAnalytics.TrackEvent(GoogleAnalytics.CATEGORY_MISSIONS, "Skip Mission", missionToSkip.Name);
        }
    }

    #endregion

    #region MenuManager Display Methods

    public override void DisplayMainMenu()
    {
        // Every Display method pushes onto the stack; pushing the menu that is already on top does
        // nothing.
        PushMenu(m_MenuMain);
    }

    public override void DisplayOptionsMenu()
    {
        PushMenu(m_MenuOptions);
    }

    public override void DisplayAchievementsMenu()
    {
        PushMenu(m_MenuAchievements);
    }

    public override void DisplayDailyTaskMenu()
    {
        PushMenu(m_MenuDailyTask);
    }

    public override void DisplayLevelEndMenu()
    {
        PushMenu(m_MenuDeath);
    }

    public override void DisplayMissionsMenu()
    {
        AchievementData.CheckAchievements();

        PushMenu(m_MenuMissions);
    }

    public override void DisplayMoreCoinsMenu()
    {
        PushMenu(m_MenuMoreCoins);
    }

    public void DisplayMoreCoinsWithResourcesPack()
    {
        PushMenu(m_MenuMoreCoins);
        // Started on the more-coins menu itself, after it has been pushed and shown.
        m_MenuMoreCoins.StartCoroutine(m_MenuMoreCoins.InitBuyResourcesPack());
    }

    public override void DisplayPauseMenu()
    {
        PushMenu(m_MenuPause);
    }

    public override void DisplayPlayMenu()
    {
        AchievementData.CheckAchievements();

        PushMenu(m_MenuPlay);
    }

    public override void DisplayStoreMenu()
    {
        // Read before the push, so the recorded location is the menu the store was opened from.
        Flurry.TrackEvent("OpenStore", MenuStack.Peek().name, "Location");
        PushMenu(m_MenuStore);
    }

    public void DisplayStoreMenu(int position)
    {
        PushMenu(m_MenuStore);
        // Scrolling happens after the push, once the store is showing.
        m_MenuStore.ScrollToPosition(position);
    }

    public override void DisplayGetJarMenu()
    {
        PushMenu(m_MenuGetJar);
    }

    public void DisplayFreeGemsInfoPanel()
    {
        PushMenu(m_MenuFreeGemsInfo);
    }
    
    public void DisplayCostumePanel()
    {
        PushMenu(m_MenuCostume);
    }
    
    public void DisplayCostumePanel(int costume, bool forceSkin)
    {
        PushMenu(m_MenuCostume);
        if(forceSkin)
        {
            m_MenuCostume.ForceSkinSelect(costume);
        }
    }

    public void DisplayBarbarianAdvert()
    {
        PushMenu(m_MenuBarbarianInfo);
    }

    public void DisplayXmas12DaysMenu()
    {
        PushMenu(m_Xmas12DaysMenu);
    }

    public void Display7DaysLoveMenu()
    {
        PushMenu(m_CupidMenu);
    }

    public void Display7DaysEasterMenu()
    {
        PushMenu(m_EasterBunnyMenu);
    }

    public void DisplayEasterBunnyInfoMenu()
    {
        PushMenu(m_EasterBunnyMenuInfo);
    }

    public void DisplayFootballMenu()
    {
        PushMenu(m_FootballMenu);
    }

    public void DisplayIndiaMenu()
    {
        PushMenu(m_IndiaMenu);
    }

    public void DisplayPromotionMenu()
    {
        PushMenu(m_PromotionMenu);
    }

    public void DisplayWhatsNew()
    {
        PushMenu(m_Whatsnew);
    }

    public void DisplayOfferWall()
    {
        PushMenu(m_OfferWall);
    }

    public void DisplayMysteryBox()
    {
        PushMenu(m_MysteryBoxMenu);
    }

    public void DisplayCollectableMenu()
    {
        PushMenu(m_CollectablesMenu);
    }

    public void DisplayComingSoonMenu()
    {
        PushMenu(m_ComingSoonMenu);
    }

    public void DisplayMysteryPrizeMenu()
    {
        PushMenu(m_MysteryPrizeMenu);
    }

    public void DisplayPopup()
    {
        PushMenu(m_WebPopupMenu);
    }

    public MenuCostume GetCostumeMenu()
    {
        return m_MenuCostume;
    }

    public MenuPromotion GetPromoMenu()
    {
        return m_PromotionMenu;
    }

    public MenuCollectables GetCollectMenu()
    {
        return m_CollectablesMenu;
    }

    public MenuMysteryBox GetMysteryMenu()
    {
        return m_MysteryBoxMenu;
    }

    public MenuMain GetMainMenu()
    {
        return m_MenuMain;
    }

    public MenuCollectables GetCollectablesMenu()
    {
        return m_CollectablesMenu;
    }

    public MenuOfferWall GetOfferWall()
    {
        return m_OfferWall;
    }

    #endregion

    #region MenuManager Private BetterStack methods

    /// <summary>
    /// Hides the current top menu, pushes the new one and shows it. Only a repeat of the top entry
    /// is ignored, so the same menu can appear more than once lower in the stack.
    /// </summary>
    private void PushMenu(IMenu menu)
    {
        if (MenuStack.Count > 0)
        {
            IMenu menuTop = MenuStack.Peek();
            
            if (menuTop == menu)
                return;

            if (menuTop != null)
            {
                menuTop.Hide();
            }
        }

        MenuStack.Push(menu);

        ShowMenu(menu);
    }

    private void ShowMenu(IMenu menu)
    {
        // The branding panel is told the new menu before anything else is shown.
        m_MenuWebBranding.CurrentMenu = menu;
        m_MenuWebBranding.Show();

        // Coin labels are refreshed on every show, including when a menu comes back after a pop.
        UpdateMenuCoinDisplay();

        menu.Show();

        AVDebug.Log("Checking if background is required");
        // Show or hide background as required
        if (menu.RequiresShadowBackground)
        {
            // Enable shadow background
            if (!ShadowBackgroundObject.activeSelf)
            {
                NGUITools.SetActive(ShadowBackgroundObject, true);

                // Try to auto resize background
                UISprite sprite = ShadowBackgroundObject.GetComponentInChildren<UISprite>();
                if (sprite != null)
                {
                    // Scaled to twice the screen size so the shade covers the screen.
                    sprite.transform.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);
                }
            }

            // Use tween for background alpha increase
            TweenColor.Begin(ShadowBackgroundObject, 0.2f, Color.white);
        }
        else
        {
            // Use tween for background alpha decrease
             TweenColor.Begin(ShadowBackgroundObject, 0.2f, new Color(1, 1, 1, 0));
        }

        AVDebug.Log("Checking if requiring coins shown");
        // Show or hide coins as required
        if (menu.RequiresCoinsShown)
        {
            // Enable coins
            if (!CurrentCoinsObject.activeSelf)
            {
                NGUITools.SetActive(CurrentCoinsObject, true);
            }
            
            // Amazon builds place the coin counter at a separate per-menu offset.
            if (GameConstants.CompileForAmazonAppStore)
            {
                CurrentCoinsObject.transform.localPosition = new Vector3(0f, menu.AmazonCurrentCoinsOffset, 0f);
            }
            else
            {
                CurrentCoinsObject.transform.localPosition = new Vector3(0f, menu.CurrentCoinsOffset, 0f);
            }

            
        }
        else
        {
            // Disable coins
            if (CurrentCoinsObject.activeSelf)
            {
                NGUITools.SetActive(CurrentCoinsObject, false);
            }
        }

        AVDebug.Log("Checking if requiring gems shown");
        // Show or hide gem/coins as required
        if (menu.RequiresCoinsGemsShown)
        {
            // Enable coins-gems panel
            NGUITools.SetActive(CoinsGemsPanel2, true);
            // Only the coin part of this panel is shown; the gem icon, gem label and plus icon
            // stay hidden.
            NGUITools.SetActive(CurrentGemsIcon.gameObject, false);
            NGUITools.SetActive(CurrentGemsLabel2.gameObject, false);
            NGUITools.SetActive(CoinPlusIcon.gameObject, false);
        }
        else
        {
            // Disable coins/gems panel 
            NGUITools.SetActive(CoinsGemsPanel2, false);
        }

        AVDebug.Log("Checking if requiring missions panel");
        // Show or hide mission progresss bar as required
        if (menu.RequiresMissionPanel)
        {
            // Enable mission progress bar
            if (!MissionProgressPanel.activeSelf)
            {
                // Tabs are placed off screen before activation so they slide in. This runs only
                // when the panel was inactive, so moving between two menus that both need it does
                // not replay the animation.
                ResetMissionTabsForAnimation();
                NGUITools.SetActive(MissionProgressPanel, true);
                UpdateAllMissionTabs();

                StartCoroutine(AnimateMissionTabs());
            }
        }
        else
        {
            // Disable mission progress bar 
            if (MissionProgressPanel.activeSelf)
            {
                NGUITools.SetActive(MissionProgressPanel, false);
            }
        }

        AVDebug.Log("Finished NMenuManager.ShowMenu()");
    }

    public override void PopMenu()
    {
        PopMenu(true);
    }

    /// <summary>
    /// With showNextMenu false the menu below stays hidden, so the caller can push a replacement.
    /// Pop needs a non-empty stack, and emptying it with showNextMenu true quits the application.
    /// </summary>
    public void PopMenu(bool showNextMenu)
    {
        IMenu menu = MenuStack.Pop();

        if (menu != null)
        {
            menu.Hide();
        }

        if (showNextMenu)
        {
            if (MenuStack.Count > 0)
            {
                menu = MenuStack.Peek();
                AVDebug.Log("Showing " + menu.ToString());
                if (menu != null)
                {
                    ShowMenu(menu);
                }
            }
            else
            {
                // If there are no menus left to pop, the game must end
                Application.Quit();
            }
        }
    }

    #endregion

    #region MenuManager Helper Functions

    public void SetPlayResumeCountdown()
    {
        m_MenuPlay.StartCoroutine(m_MenuPlay.WaitForPauseResume());
    }

    public void OnShowDynamicAdvert()
    {
        NGUITools.SetActive(DynamicAdPanel, true);
    }

    public void OnDestroyDynamicAdvert()
    {
        NGUITools.SetActive(DynamicAdPanel, false);
    }

    public void FireMenuParticles(GameObject obj)
    {
        FireMenuParticles(obj.transform.position);
    }

    public void FireMenuParticles(Vector3 position)
    {
        BuyParticles.transform.position = position;
        // Switching the object off and on again restarts the particle system at the new position
        // before the burst of 20 is emitted.
        BuyParticles.gameObject.SetActive(false);
        BuyParticles.gameObject.SetActive(true);
        BuyParticles.Emit(20);
    }

    #endregion

    #region MenuManager Missions

    public void UpdateAllMissionTabs()
    {
        int missionIndex = Mission.CurrentMissionIndex;
        // Once the index runs past the last set, the last set keeps being shown. The skip handlers
        // below ignore clicks in that state instead.
        if (missionIndex >= Mission.MissionSets.Length)
            missionIndex = Mission.MissionSets.Length - 1;

        MissionSet currentSet = Mission.MissionSets[missionIndex];

        MissionTabs[0].UpdateWithMission(currentSet.MissionA);
        MissionTabs[1].UpdateWithMission(currentSet.MissionB);
        MissionTabs[2].UpdateWithMission(currentSet.MissionC);
    }

    void FinishMissionAOnClick(object sender, EventArgs e)
    {
        if (Mission.CurrentMissionIndex < Mission.MissionSets.Length)
        {
            SkipMission(Mission.MissionSets[Mission.CurrentMissionIndex].MissionA);
        }
    }

    void FinishMissionBOnClick(object sender, EventArgs e)
    {
        if (Mission.CurrentMissionIndex < Mission.MissionSets.Length)
        {
            SkipMission(Mission.MissionSets[Mission.CurrentMissionIndex].MissionB);
        }
    }

    void FinishMissionCOnClick(object sender, EventArgs e)
    {
        if (Mission.CurrentMissionIndex < Mission.MissionSets.Length)
        {
            SkipMission(Mission.MissionSets[Mission.CurrentMissionIndex].MissionC);
        }
    }

    #endregion

    #region MenuManager Coroutines

    /// <summary>
    /// Tabs slide in 0.04 s apart to rows 140 units apart. MissionsAnimating stays true for about
    /// 0.48 s in total, until the last tween ends.
    /// </summary>
    IEnumerator AnimateMissionTabs()
    {
        MissionsAnimating = true;

        ResetMissionTabsForAnimation();

        AVUtility.TweenPositionEaseInOut(MissionTabs[0].ParentObject, 0.4f, new Vector3(0.0f, -460.0f, 0.0f));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MissionTabs[1].ParentObject, 0.4f, new Vector3(0.0f, -600.0f, 0.0f));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MissionTabs[2].ParentObject, 0.4f, new Vector3(0.0f, -740.0f, 0.0f));

        yield return new WaitForSeconds(0.4f);

        MissionsAnimating = false;
    }

    /// <summary>
    /// Mirror of AnimateMissionTabs: same rows and timing, moving out to the off-screen X.
    /// </summary>
    public IEnumerator AnimateHideMissionTabs()
    {
        MissionsAnimating = true;

        AVUtility.TweenPositionEaseInOut(MissionTabs[0].ParentObject, 0.4f, new Vector3(TabXOffscreenOffset, -460.0f, 0.0f));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MissionTabs[1].ParentObject, 0.4f, new Vector3(TabXOffscreenOffset, -600.0f, 0.0f));
        yield return new WaitForSeconds(0.04f);
        AVUtility.TweenPositionEaseInOut(MissionTabs[2].ParentObject, 0.4f, new Vector3(TabXOffscreenOffset, -740.0f, 0.0f));

        yield return new WaitForSeconds(0.4f);

        MissionsAnimating = false;
    }

    /// <summary>
    /// Same rows as the animations, at the off-screen X, so the slide-in starts from the side.
    /// </summary>
    private void ResetMissionTabsForAnimation()
    {
        MissionTabs[0].ParentObject.transform.localPosition = new Vector3(TabXOffscreenOffset, -460.0f, 0.0f);
        MissionTabs[1].ParentObject.transform.localPosition = new Vector3(TabXOffscreenOffset, -600.0f, 0.0f);
        MissionTabs[2].ParentObject.transform.localPosition = new Vector3(TabXOffscreenOffset, -740.0f, 0.0f);
    }

    #endregion

    #region MenuManager Play Methods

    public void SendNotification(string title, string message, string spriteName)
    {
        m_MenuPlay.DisplayNotification(title, message, spriteName);
    }

    public void SendLetterNotification()
    {
        m_MenuPlay.DisplayLetterNotification();
    }

    public void OnDeathOccurred()
    {
        m_MenuPlay.HidePauseButton();
    }

    public void OnHideStartingConsumables()
    {
        m_MenuPlay.HideStartingConsumables();
    }

    public void OnResurrectionUsed()
    {
        m_MenuPlay.UpdateResurrectionDisplay();
    }

    public void OpenResurrectionMenu()
    {
        PushMenu(m_MenuResurrection);
    }

    public void OpenResurrectionWhiteBack()
    {
        NGUITools.SetActive(ResurrectionWhitePanel, true);
        ResurrectionWhiteBack.GetComponent<UISprite>().alpha = 0f;
        TweenAlpha.Begin(ResurrectionWhiteBack, 0.5f, 1f);
    }

    public void CloseResurrectionWhiteBack()
    {
        TweenAlpha.Begin(ResurrectionWhiteBack, 1f, 0f);
    }

    public void UpdateCoinDisplay()
    {
        m_MenuPlay.UpdateCoinDisplay();
    }

    public void UpdateMenuCoinDisplay()
    {
        GameData.CoinsToSpend = PlayerData.Coins;
        GameData.GemsToSpend = PlayerData.Gems;

        CurrentCoinsLabel.text = GameData.CoinsToSpend.ToString("N0");
        // Puts the icon half the label's scaled width to the left of the label and 2 units higher.
        // For example, a label 60 units wide puts the icon 30 units left of the label.
        CurrentCoinsIcon.transform.localPosition = CurrentCoinsLabel.transform.localPosition - new Vector3((CurrentCoinsLabel.relativeSize.x * CurrentCoinsLabel.transform.localScale.x) / 2.0f, -2.0f, 0.0f);

        CurrentCoinsLabel2.text = CurrentCoinsLabel.text;
        CurrentGemsLabel2.text  = GameData.GemsToSpend.ToString("N0");
    }

    public void UpdateMultiplierDisplay()
    {
        m_MenuPlay.UpdateMultiplierDisplay();
    }

    #endregion

    public void OnDeathMenuShow()
    {
        // Removes the play menu without showing what lies beneath it, then pushes the level-end
        // menu in its place.
        PopMenu(false);
        DisplayLevelEndMenu();

        // Track end of level
        int coinConvert = 100;
        // Rounded to the nearest 100 for tracking. Math.Round rounds halves to even, so 1,249 and
        // 1,250 both give 1,200, while 1,350 gives 1,400.
        int numCoinsCollected   = coinConvert * (int)System.Math.Round((double) GameData.CoinsCollectedOnRun / (double)coinConvert);
        int distConvert = 500;
        // Distance is rounded to the nearest 500, e.g. 2,740 gives 2,500.
        int numDistCollected    = distConvert * (int)System.Math.Round((double) GameData.DistanceThisRun / (double)distConvert);
        Flurry.TrackEvent("EndRun", numCoinsCollected.ToString(), "Coins Collected", numDistCollected.ToString(), "Distance");

        AchievementData.SendAchievementsToFacebook();
    }

    public bool ShowAdvert(AVHouseAd advert)
    {
        if (advert != null)
        {
            // slotId must have at least three characters; its last three are added to the version
            // string. ".s" is then added when the advert is shown and ".na" when it is not.
            GameData.VersionNumber = GameConstants.VersionNumber + "." + advert.slotId.Substring(advert.slotId.Length - 3);
            if (advert.active && advert.image != null)
            {
                GameData.VersionNumber += ".s";
                m_MenuDynamicAd.SetAd(advert);
                PushMenu(m_MenuDynamicAd);
                return true;
            }
            else
            {
                GameData.VersionNumber += ".na";
            }
        }
        else
        {
            AVDebug.LogError("NMenuManager: ShowAdvert() - Advert given was null");
        }

        return false;
    }

    public void PlayGame()
    {
        // Saved data and options are reloaded before every new run.
        LoadGameData();
        
        // Get the run script so we can start...
        csGranRun gameManager = (csGranRun)FindObjectOfType(typeof(csGranRun));
        gameManager.StartNewGame();

        DisplayPlayMenu();
    }

    public void RestartGame()
    {
        LoadGameData();

        csGranRun gameManager = (csGranRun)FindObjectOfType(typeof(csGranRun));
        gameManager.RunAgain();
    }

    public void EndGame()
    {
        csGranRun gameManager = (csGranRun)FindObjectOfType(typeof(csGranRun));
        gameManager.EndGame();

        // The state returns to MainMenu only after the run manager has ended the game.
        GameData.GameState = GameState.MainMenu;
    }
}
