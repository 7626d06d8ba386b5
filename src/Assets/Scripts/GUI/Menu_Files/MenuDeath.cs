/*
 * Runs the end-of-run results panel. Show resets the score labels, displays one random costume,
 * shows a banner advert, sets up the social buttons and starts AnimatedShow. AnimatedShow slides
 * the panels in and, on the first showing in a run, counts score, distance and coins up, then
 * decides whether to open a promotion, a mystery box or a rating popup. The home, store,
 * play-again and costume buttons all go through AnimatedHide, which slides the panels out before
 * calling the menu manager. The shared m_Animating flag makes those buttons ignore presses while
 * either animation runs. Facebook and Twitter buttons switch between a login look that grants
 * coins once and a post-score look.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// IsPanelShowing and TWEEN_POSITION_TIME are not declared in this class, so they come from IMenu.
/// Show, Hide and OnBackButtonPressed override its versions.
/// </summary>
public class MenuDeath : IMenu
{
	#region member variables
    private const float ADVERT_HEIGHT_OFFSET = -10.0f;
	
	public GameObject MainPanelParent;
    public GameObject BottomButtonParent;
    public GameObject StoreItemsAvailableParent;
    public GameObject ScoreLabelsParent;
    public UILabel ScoreValueLabel;
    public UILabel DistanceValueLabel;
    public UILabel CoinValueLabel;
	public UILabel FacebookLoginLabel;
	public UILabel StoreItemsAvailableLabel;
    public ButtonEventHandler HomeButton;
    public ButtonEventHandler StoreButton;
    public ButtonEventHandler PlayAgainButton;
    public ButtonEventHandler FacebookButton;
    public ButtonEventHandler TwitterButton;
    public ButtonEventHandler GameCenterButton;
    public ButtonEventHandler FacebookTapToLoginButton;
    public ButtonEventHandler MoreCoinsButton;
    public ButtonEventHandler SocialTabOpenButton;
    public ButtonEventHandler SocialTabCloseButton;
	public ButtonEventHandler CostumeButtonHandler;
	public ButtonEventHandler MoreGamesButton;
	public UISprite facebookButtonSprite;
	public UISprite twitterButtonSprite;
	/// <summary>
	/// One of these objects is active at a time. lastCostume holds its index so that Show can
	/// switch it off before picking the next one.
	/// </summary>
	public GameObject [] costumeObjects;
	private int lastCostume;
	public Transform androidAdvertWeb;
	public ButtonEventHandler WebAdIPhoneButton;
    public ButtonEventHandler WebAdAndroidButton;
	
	/// <summary>
	/// Set by AnimatedShow and AnimatedHide for the length of their tweens. The navigation handlers
	/// check it, so a second press cannot start an overlapping hide.
	/// </summary>
	private bool m_Animating = false;
	

    public TweenPosition SocialTabPositionTween;
    /// <summary>
    /// Holds the tween's curve as it was at Start. CloseSocialTab replaces the tween's curve, so
    /// OpenSocialTab restores it from here on every open.
    /// </summary>
    public AnimationCurve SocialTabOutwardCurve;

    /// <summary>
    /// One row of the three-row friend leaderboard: its root object, rank, name, score and profile
    /// picture.
    /// </summary>
    [Serializable]
    public class FriendCollection
    {
        public GameObject ParentObject;
        public UILabel PositionLabel;
        public UILabel NameLabel;
        public UILabel ScoreLabel;
        public UITexture ProfilePictureTexture;
    }

    public FriendCollection FriendA;
    public FriendCollection FriendB;
    public FriendCollection FriendC;
    public GameObject FacebookFriendsParent;

	

    public GranRunCharacters Characters;
    public int CurrentSelectedSkin = 0;
    private GameObject[] OrderedCharacters;
    private const float CharacterSelectHeight = 0.05f;
    private const float CharacterSelectDistance = 0.125f;
    private const float CharacterSelectLargeSize = 1.6f;
    private const float CharacterSelectSmallSize = 0.6f;
    private const float CharacterSelectDotHeight = -0.01f;

	int advertShowTimes = 0;
    #endregion

    #region Unity functions
    private bool isTabDevice = false;
    /// <summary>
    /// Compares the device model string exactly against a fixed list. Any other model, including
    /// the same model with different casing, returns false.
    /// </summary>
    private bool CheckIfTab()
    {
        string model = SystemInfo.deviceModel;
        return (model == "samsung GT-P5210" || model == "samsung GT-P5200" || model == "samsung SM-T210" || model == "samsung SM-T311" || model == "samsung SM-T210R" || model=="samsung SM-T310" || model=="samsung SM-T211" || model=="samsung GT-P5220" || model=="samsung SM-T315"); 
    }

    /// <summary>
    /// Subscribes every button handler and the friend-stat event once. Hides the Facebook,
    /// more-coins and Game Center buttons; Show later reactivates the social buttons when Facebook
    /// is available. Also assigns the NGUI sprite names for the home, store and play-again button
    /// states.
    /// </summary>
    private void Start()
    {
        isTabDevice = CheckIfTab();

        SocialTabOutwardCurve = SocialTabPositionTween.animationCurve;
        
        SocialTabOpenButton.onTouchUpInside += new BtnEventHandle(SocialTabOpenClick);
        SocialTabCloseButton.onTouchUpInside += new BtnEventHandle(SocialTabCloseClick);
        CostumeButtonHandler.onTouchUpInside += new BtnEventHandle( OnCostumeButtonPress );
        HomeButton.onTouchUpInside += new BtnEventHandle(HomeButtonOnClick);
        StoreButton.onTouchUpInside += new BtnEventHandle(StoreButtonOnClick);
        PlayAgainButton.onTouchUpInside += new BtnEventHandle(PlayAgainButtonOnClick);
        GameCenterButton.onTouchUpInside += new BtnEventHandle(GameCenterButtonOnClick);

		// Each time friend stats arrive, the leaderboard reloads, but only if the panel is showing
		// and no load is already running.
		AVFacebookUnity.Instance.FriendStatRetrieved += OnFriendStatRetrieved;

        FacebookTapToLoginButton.onTouchUpInside += new BtnEventHandle(FacebookTapToLoginButtonOnClick);
        FacebookButton.onTouchUpInside += new BtnEventHandle(FacebookButtonOnClick);
        TwitterButton.onTouchUpInside += new BtnEventHandle(TwitterButtonOnClick);
		
        FacebookButton.gameObject.SetActive(false);
		facebookButtonSprite.gameObject.SetActive( false );
        MoreCoinsButton.gameObject.SetActive(false);
        GameCenterButton.gameObject.SetActive(false);	
		
		MoreGamesButton.onTouchUpInside += OnMoreGamesPressed;

        UIImageButton homeButton = HomeButton.GetComponent<UIImageButton>();
        homeButton.normalSprite = "button-home4-normal";
        homeButton.hoverSprite = "button-home4-normal";
        homeButton.pressedSprite = "button-home4-press";

        UIImageButton storeButton = StoreButton.GetComponent<UIImageButton>();
        storeButton.normalSprite = "button-store6-normal";
        storeButton.hoverSprite = "button-store6-normal";
        storeButton.pressedSprite = "button-store6-press";
        storeButton.target.MakePixelPerfect();

        UIImageButton playAgain = PlayAgainButton.GetComponent<UIImageButton>();
        playAgain.normalSprite = "button-playagain3-normal";
        playAgain.hoverSprite = "button-playagain3-normal";
        playAgain.pressedSprite = "button-playagain3-press";
        playAgain.target.MakePixelPerfect();

        // Scales a 50-unit offset by 1024 over the screen height, with float division. For
        // example, a 2048-pixel screen gives y = 25 and a 768-pixel screen gives about 66.7.
        // AnimatedShow later overwrites this position.
        BottomButtonParent.transform.localPosition = new Vector3(0.0f, 50.0f * (1024 / (float)Screen.height), 0.0f);

        // Clears the leaderboard text so that no placeholder text shows before LoadFacebookFriends
        // fills the rows.
        FriendA.NameLabel.text = string.Empty;
        FriendA.PositionLabel.text = string.Empty;
        FriendA.ScoreLabel.text = string.Empty;

        FriendB.NameLabel.text = string.Empty;
        FriendB.PositionLabel.text = string.Empty;
        FriendB.ScoreLabel.text = string.Empty;

        FriendC.NameLabel.text = string.Empty;
        FriendC.PositionLabel.text = string.Empty;
        FriendC.ScoreLabel.text = string.Empty;
    }
	
	/// <summary>
	/// Opens a fixed branded web link. It does not check m_Animating, so it works during panel
	/// animations.
	/// </summary>
	private void OnMoreGamesPressed( object sender, EventArgs e )
	{
		MenuWebBranding.OpenBox10Link();
	}

    private void Update()
    {
        if(IsPanelShowing())
        {
            AdjustButtonHeightForBannerAd();
        }
    }

    private void AdjustButtonHeightForBannerAd()
    {
    }
	
	/// <summary>
	/// Runs on each display of the panel. It resets visible state, then hands the slide-in and
	/// score tally to AnimatedShow, which runs as a coroutine after Show returns.
	/// </summary>
	public override void Show()
	{
		base.Show();

        androidAdvertWeb.transform.localPosition = new Vector3(-120.0f , 0.0f, 0.0f);

        AVAdwhirlManager.Instance.ShowAdvertAtBase(AVAdwhirlManager.BannerAdSlot.MainMenu);
        
		// Turns off the previously shown costume before choosing a new one. Random.Range with int
		// arguments excludes the upper bound, so the index is always between 0 and Length minus 1.
		costumeObjects[lastCostume].SetActive( false );
		lastCostume = UnityEngine.Random.Range(0,costumeObjects.Length);
		costumeObjects[lastCostume].SetActive( true );

        NGUITools.SetActive(SocialTabOpenButton.gameObject, true);
        NGUITools.SetActive(SocialTabCloseButton.gameObject, false);

        // Zeroes the labels so the tally in AnimatedShow counts up from 0, rather than from the
        // previous run's values.
        ScoreValueLabel.text = "0";
        DistanceValueLabel.text = "0m";
        CoinValueLabel.text = "0";

        // Puts the social tab back in its closed position, the same position CloseSocialTab tweens
        // to, so every showing starts with the tab shut.
        SocialTabPositionTween.gameObject.transform.localPosition = new Vector3(-515.0f, 0.0f, 0.0f);

        if (Facebook.IsAvailableOnPlatform())
        {
            ShowFacebook();
        }
        else
        {
            // Without Facebook, all social controls and friend rows are hidden and the login label
            // shows a fallback message instead.
            NGUITools.SetActive(MoreCoinsButton.gameObject, false);
            NGUITools.SetActive(FacebookButton.gameObject, false);
            NGUITools.SetActive(TwitterButton.gameObject, false);
            NGUITools.SetActive(SocialTabPositionTween.gameObject, false);

            NGUITools.SetActive(FriendA.ParentObject, false);
            NGUITools.SetActive(FriendB.ParentObject, false);
            NGUITools.SetActive(FriendC.ParentObject, false);

            FacebookLoginLabel.text = "Play on your mobile device to compete with Facebook Friends!";

            // Resizes the background sprite of each bottom button to its native pixel size. Each
            // button needs a child named "Background" with a UISprite.
            UISprite homeButtonSprite = HomeButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            homeButtonSprite.MakePixelPerfect();

            UISprite storeButtonSprite = StoreButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            storeButtonSprite.MakePixelPerfect();

            UISprite playAgainButtonSprite = PlayAgainButton.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
            playAgainButtonSprite.MakePixelPerfect();
        }

        // Refreshes the store badge from the current coin total each time the panel shows.
        UpdateNumUpgradesAvailable();
		
		StartCoroutine(AnimatedShow());
		
		AchievementData.SendAchievementsToGameCenter();
		
		// For the portal build, moves the more-games and play-again buttons to fixed positions and
		// shrinks the more-games button to 75 percent.
		if( GameConstants.CompileForKibaWebPortal )
		{
			MoreGamesButton.transform.localPosition = new Vector3( 184.0f, 5.0f, 0.0f );
			MoreGamesButton.transform.localScale = new Vector3( 0.75f, 0.75f, 0.0f );
			PlayAgainButton.transform.localPosition = new Vector3( 0.0f, 117.0f, 0.0f );
		}
		
		AVDebug.Log("Finished Show");
	}

    /// <summary>
    /// Picks each social button's look from the player's saved state. TwitterLiked equal to 0 gives
    /// the login look. For Facebook the look depends on whether the reward has been received, while
    /// FacebookButtonOnClick branches on FacebookLiked. Then starts the friend leaderboard load.
    /// </summary>
    private void ShowFacebook()
    {
        NGUITools.SetActive(FacebookButton.gameObject, true);
        NGUITools.SetActive(TwitterButton.gameObject, true);

        if (PlayerData.TwitterLiked == 0)
        {
            SetTwitterAsLogin();
        }
        else
        {
            SetTwitterAsPostScore();
        }

        if (!AVFacebookUnity.Instance.HasRecievedFacebookReward())
        {
            SetFacebookAsLogin();
        }
        else
        {
            SetFacebookAsPostScore();
        }

        StartCoroutine(LoadFacebookFriends());
    }

    /// <summary>
    /// Removes the banner advert as well as hiding the panel. Show puts the advert back.
    /// </summary>
    public override void Hide() 
	{
		base.Hide();

        AVAdwhirlManager.Instance.HideAdvert();
	}
	
    /// <summary>
    /// Counts the upgrades whose next level the player could buy on its own. Each upgrade tops out
    /// at level 5, and its price array is indexed by the current level, so each array needs at
    /// least 5 entries. Each check uses the same coin total, not what is left after other
    /// purchases. For example, with 1000 coins and next prices of 500 and 800, the badge shows 2,
    /// even though both together cost 1300.
    /// </summary>
    public void UpdateNumUpgradesAvailable()
    {
        int itemsToBuyNum = 0;

        if (GameData.TimeSlowlevel < 5 && (GameData.CoinsToSpend >= PlayerData.TimeSlowPrices[GameData.TimeSlowlevel]))
        {
            itemsToBuyNum++;
        }

        if (GameData.SprintLevel < 5 && (GameData.CoinsToSpend >= PlayerData.SprintPrices[GameData.SprintLevel]))
        {
            itemsToBuyNum++;
        }

        if (GameData.InvincibilityLevel < 5 && (GameData.CoinsToSpend >= PlayerData.InvincibilityPrices[GameData.InvincibilityLevel]))
        {
            itemsToBuyNum++;
        }

        if (GameData.CoinMultiplierLevel < 5 && (GameData.CoinsToSpend >= PlayerData.CoinMultiplierPrices[GameData.CoinMultiplierLevel]))
        {
            itemsToBuyNum++;
        }

        if (GameData.MagnetLevel < 5 && (GameData.CoinsToSpend >= PlayerData.MagnetPrices[GameData.MagnetLevel]))
        {
            itemsToBuyNum++;
        }

        if (GameData.TripleValueLevel < 5 && (GameData.CoinsToSpend >= PlayerData.TripleValuePrices[GameData.TripleValueLevel]))
        {
            itemsToBuyNum++;
        }

        // The badge is hidden entirely when nothing is affordable, rather than showing 0.
        if (itemsToBuyNum > 0)
        {
            StoreItemsAvailableLabel.text = itemsToBuyNum.ToString();
            StoreItemsAvailableParent.SetActive(true);
        }
        else
        {
            StoreItemsAvailableParent.SetActive(false);
        }
    }
	
	/// <summary>
	/// The order matters: the menu is popped before the game restarts and the play menu is
	/// displayed, and all of it waits until the slide-out tween has finished.
	/// </summary>
	private void PlayAgainButtonOnClick(object sender, EventArgs e)
	{
		if (!m_Animating)
		{
			Flurry.TrackEvent("LevelEndNav", "Play", "Button");
			
			AudioManager.Manager.PlaySound(AudioManager.Manager.MenuBongoTry);
			
			StartCoroutine(AnimatedHide(delegate {
                NMenuManager.Manager.PopMenu(false);
                NMenuManager.Manager.RestartGame();
                NMenuManager.Manager.DisplayPlayMenu();
			}));
		}
	}

    private void StoreButtonOnClick(object sender, EventArgs e)
    {
        if (!m_Animating)
        {
			Flurry.TrackEvent("LevelEndNav", "Store", "Button");

			AudioManager.PlayMenuForward();
			
            StartCoroutine(AnimatedHide(delegate {
                NMenuManager.Manager.DisplayStoreMenu();
            }));
        }
    }

    /// <summary>
    /// The menu is popped before EndGame runs, after the panels have slid out. The hardware back
    /// button also comes here, so it follows the same m_Animating guard.
    /// </summary>
    private void HomeButtonOnClick(object sender, EventArgs e)
    {
        if (!m_Animating)
        {
			Flurry.TrackEvent("LevelEndNav", "Home", "Button");

			AudioManager.PlayMenuBack();
			
            StartCoroutine(AnimatedHide(delegate {
                NMenuManager.Manager.PopMenu();
                NMenuManager.Manager.EndGame();
            }));
        }
    }

    public override void OnBackButtonPressed()
    {
        HomeButtonOnClick(null, null);
    }

    /// <summary>
    /// The analytics event is sent right away, while the tab tween starts on the next coroutine
    /// step.
    /// </summary>
    private void SocialTabOpenClick(object sender, EventArgs e)
    {
        StartCoroutine(OpenSocialTab());

        Flurry.TrackEvent("SocialTabOpen");
    }

    private void SocialTabCloseClick(object sender, EventArgs e)
    {
        StartCoroutine(CloseSocialTab());
    }

    /// <summary>
    /// Opens the offer wall after the slide-out, like the other navigation buttons, and records
    /// three analytics events naming the level-end screen as the source.
    /// </summary>
    private void MoreCoinsButtonOnClick(object sender, EventArgs e)
    {
		if (!m_Animating)
		{
			AudioManager.PlayMenuForward();

	        StartCoroutine(AnimatedHide(delegate {
	            NMenuManager.Manager.DisplayOfferWall();
	        }));

	        Flurry.TrackEvent("LevelEndNav", "OfferWall", "Button");
            Flurry.TrackEvent("OpenWall", "Level End", "Location");
            GoogleAnalytics.TrackGetJarScreenOpenLocation("Level End Button");
		}
    }

    /// <summary>
    /// Acts exactly like the main Facebook button, then records extra events naming the
    /// tap-to-login area as the source.
    /// </summary>
    private void FacebookTapToLoginButtonOnClick(object sender, EventArgs e)
    {
        if (IsPanelShowing())
        {
            FacebookButtonOnClick(sender, e);
            Flurry.TrackEvent("TapToLoginLevelEnd");
            Flurry.TrackEvent("SocialLogin", "Facebook", "Platform", "Level End Tap To Login", "Location");
        }
    }

    private void GameCenterButtonOnClick(object sender, EventArgs e)
    {
        if (IsPanelShowing())
        {
            AVGameCenterUnity.ShowLeaderboards();
            Flurry.TrackEvent("OpenGameCenter", "Level End", "Location");
        }
    }

    /// <summary>
    /// On the first press, TwitterLiked is 0: the handler posts a fixed promotional message, grants
    /// 250 coins, switches the button to post-score and saves all player data. On later presses it
    /// posts the run's score at most once per run, guarded by GameData.HasPostedToTwitter.
    /// </summary>
    private void TwitterButtonOnClick(object sender, EventArgs e)
    {
        if (IsPanelShowing())
        {
            if (PlayerData.TwitterLiked == 0)
            {
                AVTwitterUnity.Instance.PostMessage("I'm playing Angry Gran Run on my phone! Get it at", "http://download.example/game", new string[] { "AngryGran" });
                PlayerData.TwitterLiked = 1;
                PlayerData.Coins += 250;
                NMenuManager.Manager.UpdateMenuCoinDisplay();
                AudioManager.PlayShopUpgrade();
                AudioManager.PlayMenuForward();

                SetTwitterAsPostScore();

                Flurry.TrackEvent("SocialLogin", "Twitter", "Platform", "Level End Button", "Location");

                PlayerData.SaveAll();
            }
            else
            {
                if (!GameData.HasPostedToTwitter)
                {
                    GameData.HasPostedToTwitter = true;
                    StringBuilder msg = new StringBuilder();
                    msg.Append("I just got a score of ");
                    // Truncates the float score to int before it is formatted with thousands
                    // separators.
                    msg.Append(AVUtility.NumberWithCommas((int)GameData.ScoreThisRun));
                    msg.Append(" in Angry Gran Run! Try and beat me by getting it at");

                    AVTwitterUnity.Instance.PostMessage(msg.ToString(), "http://download.example/score", new string[] { "AngryGran" });

                    Flurry.TrackEvent("SocialShare", "Twitter", "Platform", "Level End Button", "Location");
                }
            }

            AudioManager.PlayMenuForward();
        }
    }

    /// <summary>
    /// While FacebookLiked is 0, a press starts login, hides the button until
    /// ChangeFacebookButtonOnLogin sees the login complete, grants 1000 coins and sets
    /// FacebookLiked to 1. Nothing here saves this. After that, a logged-in player can post the
    /// run's score once per run, and only when the score is above 1. A player who is not logged in
    /// is sent to SignIn.
    /// </summary>
    private void FacebookButtonOnClick(object sender, EventArgs e)
    {
        if (IsPanelShowing())
        {
            print(PlayerData.FacebookLiked);

            if (PlayerData.FacebookLiked == 0)
            {
                AVFacebookUnity.Instance.Login();
                NGUITools.SetActive(FacebookButton.gameObject, false);
                // This coroutine reactivates the button through SetFacebookAsPostScore only once
                // login succeeds while the panel is showing. Otherwise the button stays hidden for
                // this showing.
                StartCoroutine(ChangeFacebookButtonOnLogin());
                PlayerData.FacebookLiked = 1;
                PlayerData.Coins += 1000;
                NMenuManager.Manager.UpdateMenuCoinDisplay();
                Flurry.TrackEvent("SocialLogin", "Facebook", "Platform", "Level End Button", "Location");
            }
            else
            {
                if (Facebook.IsLoggedIn())
                {
                    if (GameData.ScoreThisRun > 1.0f && !GameData.HasPostedToFacebook)
                    {
                        GameData.HasPostedToFacebook = true;
                        StringBuilder msg = new StringBuilder();
                        msg.Append("I just got a massive score of ");
                        msg.Append(AVUtility.NumberWithCommas((int)GameData.ScoreThisRun));
                        msg.Append(" on Angry Gran Run! Try and beat me by downloading Angry Gran Run!");
                        Facebook.Post(msg.ToString(), false);
                        Flurry.TrackEvent("SocialShare", "Facebook", "Platform", "Level End Button", "Location");
                    }
                }
                else
                {
                    Facebook.SignIn();
                }
            }

            AudioManager.PlayMenuForward();
        }
    }
	
	private void OnCostumeButtonPress( object sender, EventArgs e )
	{
		if( !m_Animating )
		{
			Flurry.TrackEvent("LevelEndNav", "Costumes", "Button");

			AudioManager.PlayMenuForward();
			
            StartCoroutine(AnimatedHide(delegate {
                NMenuManager.Manager.DisplayCostumePanel();
            }));
		}
	}
	
    /// <summary>
    /// Shows the larger login sprite. The sprite's scale is set directly to 160 by 116, because the
    /// login art and the post-score art (129 by 95) have different sizes.
    /// </summary>
    private void SetFacebookAsLogin()
    {
        NGUITools.SetActive(FacebookButton.gameObject, true);
        UIImageButton fb = FacebookButton.GetComponent<UIImageButton>();

        facebookButtonSprite.spriteName = "button-facebook250sml-normal";
        fb.normalSprite = "button-facebook250sml-normal";
        fb.hoverSprite = "button-facebook250sml-normal";
        fb.pressedSprite = "button-facebook250sml-press";

        facebookButtonSprite.transform.localScale = new Vector3(160.0f, 116.0f, 0.0f);
    }

    private void SetFacebookAsPostScore()
    {
        NGUITools.SetActive(FacebookButton.gameObject, true);
        UIImageButton fb = FacebookButton.GetComponent<UIImageButton>();

        facebookButtonSprite.spriteName = "button-facebook-postscore";
        fb.normalSprite = "button-facebook-postscore";
        fb.hoverSprite = "button-facebook-postscore";
        fb.pressedSprite = "button-facebook-postscore-press";

        facebookButtonSprite.transform.localScale = new Vector3(129.0f, 95.0f, 0.0f);
    }

    /// <summary>
    /// Same pattern as SetFacebookAsLogin, applied to the Twitter button and its sprites.
    /// </summary>
    private void SetTwitterAsLogin()
    {
        NGUITools.SetActive(TwitterButton.gameObject, true);

        UIImageButton twitter = TwitterButton.GetComponent<UIImageButton>();

        twitterButtonSprite.spriteName = "button-twitter250sml-normal";
        twitter.normalSprite = "button-twitter250sml-normal";
        twitter.hoverSprite = "button-twitter250sml-normal";
        twitter.pressedSprite = "button-twitter250sml-press";

        twitterButtonSprite.transform.localScale = new Vector3(160.0f, 116.0f, 0.0f);
    }

    private void SetTwitterAsPostScore()
    {
        NGUITools.SetActive(TwitterButton.gameObject, true);

        UIImageButton twitter = TwitterButton.GetComponent<UIImageButton>();

        twitterButtonSprite.spriteName = "button-twitterpostscore";
        twitter.normalSprite = "button-twitterpostscore";
        twitter.hoverSprite = "button-twitterpostscore";
        twitter.pressedSprite = "button-twitterpostscore-press";

        twitterButtonSprite.transform.localScale = new Vector3(129.0f, 95.0f, 0.0f);
    }

    #endregion

    #region member functions
    /// <summary>
    /// Polls every half second until login succeeds or the panel stops showing. Both conditions are
    /// checked again afterwards, so the button changes only when the panel is still visible.
    /// </summary>
    private IEnumerator ChangeFacebookButtonOnLogin()
    {
        while(!Facebook.IsLoggedIn() && IsPanelShowing())
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (IsPanelShowing() && Facebook.IsLoggedIn())
        {
            SetFacebookAsPostScore();
        }
    }

    /// <summary>
    /// The close button is activated first. For 0.05 s both buttons are active, then the open
    /// button is hidden. The tween is reset and placed back at the closed position, so each open
    /// plays the full 0.3 s slide from -515 to 0 with the saved outward curve.
    /// </summary>
    private IEnumerator OpenSocialTab()
    {
        SocialTabCloseButton.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);

        SocialTabOpenButton.gameObject.SetActive(false);
		
        SocialTabPositionTween.Reset();
        SocialTabPositionTween.gameObject.transform.localPosition = new Vector3(-515.0f, 0.0f, 0.0f);
        SocialTabPositionTween.from = new Vector3(-515.0f, 0.0f, 0.0f);
        SocialTabPositionTween.to = new Vector3(0.0f, 0.0f, 0.0f);
        SocialTabPositionTween.duration = 0.3f;
        SocialTabPositionTween.animationCurve = SocialTabOutwardCurve;
        SocialTabPositionTween.enabled = true;
        SocialTabPositionTween.Play(true);
    }

    /// <summary>
    /// Replaces the tween's curve with an empty one before running a 0.15 s ease back to -515.
    /// OpenSocialTab restores the saved curve because of this.
    /// </summary>
    private IEnumerator CloseSocialTab()
    {
        SocialTabOpenButton.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.05f);

        SocialTabCloseButton.gameObject.SetActive(false);

        SocialTabPositionTween.animationCurve = new AnimationCurve();
        AVUtility.TweenPositionEaseInOut(SocialTabPositionTween.gameObject, 0.15f, new Vector3(-515.0f, 0.0f, 0.0f));
    }

    private bool movingButtons = false;
    /// <summary>
    /// While a move is running, movingButtons makes later calls exit at once. They are dropped, not
    /// queued, and the flag clears after the 0.2 s tween.
    /// </summary>
    private IEnumerator MoveBottomButtons(Vector3 pos)
    {
        if (movingButtons)
        {
            yield break;
        }

        movingButtons = true;

        AVUtility.TweenPositionEaseInOut(BottomButtonParent, 0.2f, pos);

        yield return new WaitForSeconds(0.2f);

        movingButtons = false;
    }
	
    /// <summary>
    /// Holds the time saved by the previous LoadPromoTime call, that is, the last tally, not the
    /// last time a promotion was shown.
    /// </summary>
    private DateTime m_CurrentTimePromo;

	/// <summary>
	/// Places the main panel at y = 1000 and the buttons at y = -240, then tweens the panel to -75.
	/// The tally runs only the first time in a run, because TallyScores sets
	/// HasSeenDeathScreenThisRun. Later showings in the same run write the totals straight away.
	/// The bottom buttons come in only after that, so they cannot be pressed before the tally and
	/// m_Animating stay true until the end.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;
        MainPanelParent.transform.localPosition = new Vector3(0.0f, 1000.0f, 0.0f);
        BottomButtonParent.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
		
        AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -75.0f, 0.0f));

        if (!GameData.HasSeenDeathScreenThisRun)
        {
            yield return StartCoroutine(TallyScores());
        }
        else
        {
            ScoreValueLabel.text = GameData.ScoreThisRun.ToString("N0");
            DistanceValueLabel.text = GameData.DistanceThisRun.ToString("N0") + "m";
            CoinValueLabel.text = GameData.CoinsCollectedOnRun.ToString("N0");
        }

        AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 20.0f, 0.0f));
		yield return new WaitForSeconds(0.13333334f);
		
        hidden = false;
		m_Animating = false;
	}

    public void SavePromoTime()
    {
        // The invariant culture is used here and in LoadPromoTime's Parse, so the stored text
        // round-trips whatever the device locale.
        PlayerPrefs.SetString(AVUtility.ScrambleStringFlip("PromoTime"), DateTime.Now.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads the previous saved time, or the current time if none is stored, and then always
    /// overwrites the store with the current time. Each call therefore measures the gap since the
    /// previous call.
    /// </summary>
    public void LoadPromoTime()
    {
        string curProm = PlayerPrefs.GetString(AVUtility.ScrambleStringFlip("PromoTime"), string.Empty);

        if (curProm != string.Empty)
        {
            m_CurrentTimePromo = DateTime.Parse(curProm, CultureInfo.InvariantCulture);
        }
        else
        {
            m_CurrentTimePromo = DateTime.Now;
        }

        SavePromoTime();
    }

    /// <summary>
    /// Counts qualifying tallies for this component only. The popup opens only when the count is
    /// exactly 3, so at most once while this panel object exists.
    /// </summary>
    private int deathAmounts = 0;

    /// <summary>
    /// Counts score, distance and coins up one after another. Each frame adds max(1, total ×
    /// deltaTime × 1.5), so each counter takes about 0.67 s whatever its size. For example, a score
    /// of 3000 at a deltaTime of 0.016 adds 72 per frame, about 42 frames. The result is clamped so
    /// it never passes the total, and a total of 0 skips its loop.
    /// </summary>
    private IEnumerator TallyScores()
    {
        AVDebug.Log("Tallying scores1");
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        AVDebug.Log("Tallying scores2");

        bool upDown = false;
		bool upDownEx = false;

        float upDownMod = 2.0f;
        float timeMod = 1.5f;

        int shownScore = 0;

        while (shownScore < (int)GameData.ScoreThisRun)
        {
            shownScore += (int)Mathf.Max(1, GameData.ScoreThisRun * (Time.deltaTime * timeMod));

            if (shownScore > (int)GameData.ScoreThisRun)
            {
                shownScore = (int)GameData.ScoreThisRun;
            }

            // The label shakes by 2 units above or below its rest position. For the score,
            // upDownEx flips the direction only every second frame, while the distance and coin
            // loops flip it every frame.
            ScoreValueLabel.transform.localPosition = new Vector3(-201.0f, -60.0f + (upDown ? -upDownMod : upDownMod), 0.0f);

			if (upDownEx)
            {
				upDown = !upDown;
				upDownEx = false;
			}
			else
            {
				upDownEx = true;
			}

            ScoreValueLabel.text = shownScore.ToString("N0");
            yield return new WaitForEndOfFrame();
        }

        // Puts the label back at its rest position and fires particles at it once the count is
        // complete.
        ScoreValueLabel.transform.localPosition = new Vector3(-201.0f, -60.0f, 0.0f);
        NMenuManager.Manager.FireMenuParticles(ScoreValueLabel.transform.position);

        int shownDistance = 0;

        while (shownDistance < GameData.DistanceThisRun)
        {
            shownDistance += (int)Mathf.Max(1, GameData.DistanceThisRun * (Time.deltaTime * timeMod));

            if (shownDistance > GameData.DistanceThisRun)
            {
                shownDistance = GameData.DistanceThisRun;
            }

            DistanceValueLabel.transform.localPosition = new Vector3(0.5f, -60.0f + (upDown ? -upDownMod : upDownMod), 0.0f);
            upDown = !upDown;

            DistanceValueLabel.text = shownDistance.ToString("N0") + "m";
            yield return new WaitForEndOfFrame();
        }

        DistanceValueLabel.transform.localPosition = new Vector3(0.5f, -60.0f, 0.0f);
        NMenuManager.Manager.FireMenuParticles(DistanceValueLabel.transform.position);

        int shownCoins = 0;

        while (shownCoins < GameData.CoinsCollectedOnRun)
        {
            shownCoins += (int)Mathf.Max(1, GameData.CoinsCollectedOnRun * (Time.deltaTime * timeMod));

            if (shownCoins > GameData.CoinsCollectedOnRun)
            {
                shownCoins = GameData.CoinsCollectedOnRun;
            }

            CoinValueLabel.transform.localPosition = new Vector3(198.0f, -60.0f + (upDown ? -upDownMod : upDownMod), 0.0f);
            upDown = !upDown;

            CoinValueLabel.text = shownCoins.ToString("N0");
            yield return new WaitForEndOfFrame();
        }
		
        // The menu coin display is refreshed only after the coin count finishes.
        NMenuManager.Manager.UpdateMenuCoinDisplay();
        CoinValueLabel.transform.localPosition = new Vector3(198.0f, -60.0f, 0.0f);
        NMenuManager.Manager.FireMenuParticles(CoinValueLabel.transform.position);

        //Special buy unlocked?
        LoadPromoTime();
        bool didShowPromo = false;

        int numTimesShownSpecialAd = PlayerPrefs.GetInt("SpecialShown", 0);

        MenuPromotion promoMenu = NMenuManager.Manager.GetPromoMenu();
        MenuCostume menuCostume = NMenuManager.Manager.GetCostumeMenu();
        GranRunCharacters.CharacterData charData = menuCostume.Characters.GetCharacterDataForPrefab(menuCostume.Characters.GetCharacterEnum(promoMenu.costumeID));
        if (menuCostume.Characters.IsCharacterLocked(charData.characterName))
        {
            if (promoMenu.isSpecialEnabled)
            {
                if (numTimesShownSpecialAd == 0)
                {
                    didShowPromo = true;
                    PlayerPrefs.SetInt("SpecialShown", numTimesShownSpecialAd + 1);
                    PlayerPrefs.Save();
                    OpenPromo();
                }
                else if (numTimesShownSpecialAd < 3)
                {
                    if ((DateTime.Now.Date - m_CurrentTimePromo.Date).Days >= 1)
                    {
                        didShowPromo = true;
                        PlayerPrefs.SetInt("SpecialShown", numTimesShownSpecialAd + 1);
                        PlayerPrefs.Save();
                        OpenPromo();
                    }
                }
                else
                {
                    if(PlayerPrefs.GetInt("SpecialShown", 0) < 6)
                    {
                        if ((DateTime.Now.Date - m_CurrentTimePromo.Date).Days >= 2)
                        {
                            didShowPromo = true;
                            PlayerPrefs.SetInt("SpecialShown", numTimesShownSpecialAd + 1);
                            PlayerPrefs.Save();
                            OpenPromo();
                        }
                    }
                }
            }
        }

        // A promotion shown this tally blocks the follow-ups, and nothing extra appears in the
        // tutorial. A mystery box token takes priority. Otherwise the tally counts toward the
        // rating popup.
        if (!GameData.IsInTutorial && !didShowPromo)
        {
            //Mystery box gain?
            if (GameData.hasGotMysteryBoxTokenThisRun)
            {
                NMenuManager.Manager.DisplayMysteryBox();
            }
            //Rate popup?
            else
            {
                deathAmounts++;

                if (deathAmounts == 3)
                {
                    NMenuManager.Manager.DisplayPopup();
                }
            }
        }

        AVDebug.Log("Finished tallying scores");
        // Set last, so the promotion and popup logic runs only once per run even if the panel is
        // shown again.
        GameData.HasSeenDeathScreenThisRun = true;
        AVDebug.Log("Finished setting has screen death");
    }

    private void OpenPromo()
    {
        NMenuManager.Manager.DisplayPromotionMenu();
    }

    private bool hidden = true;

	/// <summary>
	/// Removes the advert, slides both panels back to the positions where AnimatedShow starts them,
	/// and waits the full tween time before running finishAction. Only then does it clear
	/// m_Animating, so presses stay blocked until the next menu has been requested.
	/// </summary>
	private IEnumerator AnimatedHide(Action finishAction)
	{
		hidden = true;
		m_Animating = true;

        AVAdwhirlManager.Instance.HideAdvert();
		
		AVUtility.TweenPositionEaseInOut(MainPanelParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 1000.0f, 0.0f));
		AVUtility.TweenPositionEaseInOut(BottomButtonParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

		finishAction.Invoke();
		
		m_Animating = false;
	}
	
	private bool m_LoadingFacebookFriends = false;

	/// <summary>
	/// Skips the reload when one is already running or the panel is hidden. Without this, repeated
	/// stat events could start parallel loads writing to the same rows.
	/// </summary>
	private void OnFriendStatRetrieved()
	{
		if (!m_LoadingFacebookFriends && IsPanelShowing())
		{
			StartCoroutine(LoadFacebookFriends());
		}
	}

    /// <summary>
    /// Waits half a second, then, if the player is logged in and has friends and a user entry,
    /// fills the three rows with a window of the friend list around the player's own entry.
    /// Otherwise it shows the login label and hides the rows.
    /// </summary>
    private IEnumerator LoadFacebookFriends()
    {
        m_LoadingFacebookFriends = true;

        yield return new WaitForSeconds(0.5f);

        if (Facebook.IsLoggedIn() && Facebook.Scores.HasFriends() && Facebook.Scores.GetUser() != null)
        {
            NGUITools.SetActive(FacebookLoginLabel.gameObject, false);
            
            NGUITools.SetActive(FriendA.ParentObject, true);
            NGUITools.SetActive(FriendB.ParentObject, true);
            NGUITools.SetActive(FriendC.ParentObject, true);

            AVFacebookFriend friendA = null;
            AVFacebookFriend friendB = null;
            AVFacebookFriend friendC = null;

            List<AVFacebookFriend> friends = new List<AVFacebookFriend>(Facebook.Scores.GetSortedFriendList());

            int userIndex = friends.IndexOf(Facebook.Scores.GetUser());

            // The player is kept in the window at the edges of the list. With five entries, index
            // 0 shows entries 0, 1 and 2, index 4 shows 2, 3 and 4, and index 2 shows 1, 2 and 3.
            // A list holding only the player fills row A and leaves B and C empty.
            if (userIndex == 0)
            {
                friendA = friends[userIndex];

                if ((userIndex + 1) < friends.Count)
                {
                    friendB = friends[userIndex + 1];
                }

                if ((userIndex + 2) < friends.Count)
                {
                    friendC = friends[userIndex + 2];
                }
            }
            else if (userIndex == (friends.Count - 1))
            {
                if ((userIndex - 2) >= 0)
                {
                    friendA = friends[userIndex - 2];
                }

                if ((userIndex - 1) >= 0)
                {
                    friendB = friends[userIndex - 1];
                }

                friendC = friends[userIndex];
            }
            else
            {
                if ((userIndex - 1) >= 0)
                {
                    friendA = friends[userIndex - 1];
                }

                friendB = friends[userIndex];

                if ((userIndex + 1) < friends.Count)
                {
                    friendC = friends[userIndex + 1];
                }
            }

            // Missing neighbours are dropped, so the filled rows always start at row A with no
            // gaps.
            List<AVFacebookFriend> scoreBoardFriends = new List<AVFacebookFriend>();

            if (friendA != null)
            {
                scoreBoardFriends.Add(friendA);
            }

            if (friendB != null)
            {
                scoreBoardFriends.Add(friendB);
            }

            if (friendC != null)
            {
                scoreBoardFriends.Add(friendC);
            }

            // The rank shown is the entry's index in the friend list plus 1. The name is passed
            // through ShortenName with a limit of 13.
            FriendA.PositionLabel.text = (friends.IndexOf(scoreBoardFriends[0]) + 1).ToString("N0") + ".";
            FriendA.NameLabel.text = AVUtility.ShortenName(scoreBoardFriends[0].Name, 13);
            FriendA.ScoreLabel.text = scoreBoardFriends[0].Score.ToString("N0");
            StartCoroutine(LoadFacebookProfilePic(FriendA, scoreBoardFriends[0]));

            if (scoreBoardFriends.Count > 1)
            {
                FriendB.PositionLabel.text = (friends.IndexOf(scoreBoardFriends[1]) + 1).ToString("N0") + ".";
                FriendB.NameLabel.text = AVUtility.ShortenName(scoreBoardFriends[1].Name, 13);
                FriendB.ScoreLabel.text = scoreBoardFriends[1].Score.ToString("N0");
                StartCoroutine(LoadFacebookProfilePic(FriendB, scoreBoardFriends[1]));
            }
            else
            {
                FriendB.PositionLabel.text = string.Empty;
                FriendB.NameLabel.text = string.Empty;
                FriendB.ScoreLabel.text = string.Empty;
            }

            if (scoreBoardFriends.Count > 2)
            {
                FriendC.PositionLabel.text = (friends.IndexOf(scoreBoardFriends[2]) + 1).ToString("N0") + ".";
                FriendC.NameLabel.text = AVUtility.ShortenName(scoreBoardFriends[2].Name, 13);
                FriendC.ScoreLabel.text = scoreBoardFriends[2].Score.ToString("N0");
                StartCoroutine(LoadFacebookProfilePic(FriendC, scoreBoardFriends[2]));
            }
            else
            {
                FriendC.PositionLabel.text = string.Empty;
                FriendC.NameLabel.text = string.Empty;
                FriendC.ScoreLabel.text = string.Empty;
            }
        }
        else
        {
            NGUITools.SetActive(FacebookLoginLabel.gameObject, true);

            NGUITools.SetActive(FriendA.ParentObject, false);
            NGUITools.SetActive(FriendB.ParentObject, false);
            NGUITools.SetActive(FriendC.ParentObject, false);
        }

        m_LoadingFacebookFriends = false;
    }

    /// <summary>
    /// Downloads the picture only if the friend has none yet. Creates an unlit transparent material
    /// the first time a row needs one, and later loads reuse it. Then it sets the texture and fixes
    /// the display size at 64 by 64.
    /// </summary>
    private IEnumerator LoadFacebookProfilePic(FriendCollection collection, AVFacebookFriend friend)
    {
        if (friend.ProfilePicture == null)
        {
            yield return StartCoroutine(AVFacebookUnity.Instance.DownloadProfileImage(friend));
        }

        if (collection.ProfilePictureTexture.material == null)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");

            Material mMat = new Material(shader);
            collection.ProfilePictureTexture.material = mMat;
        }

        collection.ProfilePictureTexture.material.mainTexture = friend.ProfilePicture;
        collection.ProfilePictureTexture.transform.localScale = new Vector3(64.0f, 64.0f, 1.0f);
    }

    /// <summary>
    /// string.Format with no arguments returns the literal unchanged, so this always returns "Level
    /// End".
    /// </summary>
    public override string ToString()
    {
        return string.Format("Level End");
    }

    #endregion
}
