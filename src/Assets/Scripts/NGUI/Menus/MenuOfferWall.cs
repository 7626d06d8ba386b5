/*
 * Offer wall menu that lists reward tiles in a scrolling table and grants coins, gems or a random
 * reward when an offer is done. Start builds a video tile and the social tiles (Facebook like,
 * Twitter follow, Twitter share), and each Show appends house-ad tiles read from numbered ad
 * slots. Every tile comes from CreateOfferButton, which picks a prefab by reward type and hooks a
 * click handler, and most offers end in CompleteReward, which pays out, destroys the tile and
 * re-sorts the table. Twitter actions that cannot confirm at once save a PlayerPrefs flag and
 * queue a completion for the next app resume, while Facebook saves a flag that triggers a like
 * recheck; the static CheckForUncollectedRewards pays such flags out later without this menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class MenuOfferWall : IMenu
{
    /// <summary>
    /// Rewards in coins; the share reward is smaller and its tile comes back TweetResetTimeInHours
    /// after the last share.
    /// </summary>
    private const int Facebook_Like_Reward = 1000;
    private const int Twitter_Follow_Reward = 1000;
    private const int Twitter_Tweet_Reward = 500;
    private const int TweetResetTimeInHours = 12;
    
    private const string FacebookRewardToCollectKey = "fb_reward_to_collect";
    /// <summary>
    /// PlayerPrefs flags set to 1 when a Twitter action started but did not confirm, and reset to 0
    /// once paid; they survive a restart so CheckForUncollectedRewards can pay them.
    /// </summary>
    private const string TwitterFollowRewardToCollectKey = "twt_follow_reward_to_collect";
    private const string TwitterTweetRewardToCollectKey = "twt_twt_to_reward_to_collect";
    
    /// <summary>
    /// Set to 1 when the like check reports no like and the like page is opened; a later resume or
    /// CheckForUncollectedRewards then queries the like status again.
    /// </summary>
    private const string FacebookLikeCheckKey = "fb_check_like";
    
    public ButtonEventHandler BackButton;
    public GameObject ScrollPanel;
    public GameObject ButtonParentObject;
    /// <summary>
    /// Every tile currently in the table; CompleteReward removes one and DestroyRewardButtons
    /// clears them all.
    /// </summary>
    private List<OfferWallSlot> m_RewardButtons = new List<OfferWallSlot>();
    private bool m_Animating;
    public UITable ScrollTable;
    public AudioSource musicSource;
    public GameObject ScrollAnimatorParent;
    private GameObject videoAdButtonObject;
    public GameObject RandomOfferTilePrefab;
    public GameObject GemOfferTilePrefab;
    public GameObject CoinOfferTilePrefab;

    /// <summary>
    /// PlayerPrefs key prefix joined with an ad's fourth '#' segment; a value of 1 marks that house
    /// ad as clicked, so it is never listed again.
    /// </summary>
    private const string houseAdRewardsPrefixKey = "harwpk";
    /// <summary>
    /// Fourth '#' segments already listed by this object, so repeated Show calls do not add the
    /// same house ad twice.
    /// </summary>
    private List<string> HouseAdSlots = new List<string>();

    private NativeXRewardSlot FeaturedReward;
    private OfferWallSlot videoAdSlot;
    private GameObject videoAdTile;
    private GameObject videoAdLoading;

    public Action OnRenterApp;

    /// <summary>
    /// Runs every queued completion once and then clears the delegate, so a later resume cannot pay
    /// the same offer again.
    /// </summary>
    private void CompleteAnyResumeRewards()
    {
        if (OnAppResumeRewardCompletions != null)
        {
            OnAppResumeRewardCompletions();
            OnAppResumeRewardCompletions = null;
        }
    }
    
    private void Start ()
    {
        // Video tile uses the Random prefab, reward 0, priority 9 and the video flag. A click
        // shows a video interstitial, swaps the icon for the loading spinner, stamps
        // lastLoadedTime and asks the table to reposition.
        videoAdSlot = CreateOfferButton("Watch A Video", "Get a random reward!", "i-icon-reward-playvideo", OfferWallSlot.eRewardType.Random, 0,
            (OfferWallSlot offerBtn) =>
            {
                AVAdvertisingManager.Instance.ShowVideoInterstitial();
                
                GoogleAnalytics.Instance.LogEvent("OfferWall", "Click Video", string.Empty, 0);
                
                if (videoAdTile.activeSelf) videoAdTile.SetActive(false);
                if (!videoAdLoading.activeSelf) videoAdLoading.SetActive(true);

                lastLoadedTime = Time.time;

                ScrollTable.repositionNow = true;
            }, 9, null, true);
        // The tile starts in its loading state, and lastLoadedTime is set 100 s before now.
        videoAdTile = videoAdSlot.transform.FindChild("TileIcon").gameObject;
        videoAdLoading = videoAdSlot.transform.FindChild("TileLoadIcon").gameObject;
        videoAdTile.SetActive(false);
        videoAdLoading.SetActive(true);
        lastLoadedTime = Time.time - 100;

        CreateOfferButtons();

        // clipRange is a struct copy, so the height of 750 and the y of 25 only take effect when
        // the edited value is assigned back below.
        UIPanel panel = ScrollPanel.GetComponent<UIPanel>();
        Vector4 clip = panel.clipRange;
        clip.w = 750f;
        clip.y = 25f;

        Vector3 pos = ScrollPanel.transform.position;
        pos.y = 0;
        ScrollPanel.transform.position = pos;

        panel.clipRange = clip;

        BackButton.GetComponent<ButtonEventHandler>().onTouchUpInside += BackButtonOnClick;
    }
    
    private void CreateOfferButtons()
    {
        // The Facebook tile is listed unless FacebookLiked is 1.
        if (PlayerData.FacebookLiked != 1)
        {
            CreateOfferButton("Facebook", "Like us on Facebook", "i-icon-reward-facebook", OfferWallSlot.eRewardType.Coins, Facebook_Like_Reward,
            (OfferWallSlot offerBtn) =>
            {
                // At 0 the like status is queried first: a like only clears the check flag, while
                // no like sets the flag and opens the like page. Any other value pays at once and
                // sets FacebookLiked to 1.
                if (PlayerData.FacebookLiked == 0)
                {
                    GoogleAnalytics.Instance.LogEvent("OfferWall", "Click Facebook", string.Empty, 0);
                    
                    facebookOfferBtn = offerBtn;
                    didClickFB = true;
                    // Handlers are reset before being set so repeated clicks do not stack
                    // callbacks.
                    AVFacebookUnity.Instance.OnFacebookPageLiked = null;
                    AVFacebookUnity.Instance.OnFacebookPageLiked += () =>
                    {
                        PlayerPrefs.SetInt(FacebookLikeCheckKey, 0);
                        AVFacebookUnity.Instance.OnFacebookPageLiked = null;
                    };

                    AVFacebookUnity.Instance.OnFacebookPageNotLiked = () =>
                    {
                        Debug.Log("Facebook user doesn't like");
                        PlayerPrefs.SetInt(FacebookLikeCheckKey, 1);
                        AVFacebookUnity.Instance.LikeFacebookPage();
                        AVFacebookUnity.Instance.OnFacebookPageNotLiked = null;
                    };

                    Debug.Log("Facebook Get user likes");
                    AVFacebookUnity.Instance.GetUserHasLikedPage();
                }
                else
                {
                    GoogleAnalytics.Instance.LogEvent("OfferWall", "Click Facebook", string.Empty, 0);
                    
                    CompleteReward(offerBtn);
                    PlayerData.FacebookLiked = 1;
                }
            }, 7
            );
        }
        
        bool shouldCreateTwitterFollowButton = PlayerData.TwitterFollowed != 1;

        // TwitterTweetTime is written with the invariant culture and parsed the same way; null or
        // empty means the tile is shown.
        string timeTweetedString = PlayerData.TwitterTweetTime;

        bool shouldCreateTwitterTweetButton = true;

        //bail if tweeted in 12 hours
        if (timeTweetedString != null && timeTweetedString.Length > 0)
        {
            DateTime timeTweeted = DateTime.Parse(timeTweetedString, CultureInfo.InvariantCulture);

            var hours = (DateTime.Now - timeTweeted).TotalHours;

            // For example, a share 5 hours ago gives 5 < 12, so no share tile is built; after 12
            // hours it returns.
            if (hours < TweetResetTimeInHours)
            {
                shouldCreateTwitterTweetButton = false;
            }
        }

        if (shouldCreateTwitterFollowButton || shouldCreateTwitterTweetButton)
        {
            if (shouldCreateTwitterFollowButton)
            {
                CreateOfferButton("Twitter", "Follow Us!", "i-icon-reward-twitter", OfferWallSlot.eRewardType.Coins, Twitter_Follow_Reward,
                (OfferWallSlot offerBtn) =>
                {
                    GoogleAnalytics.Instance.LogEvent("OfferWall", "Click Twitter Follow", string.Empty, 0);
                    // FollowUser reports whether it could act at once. Its callback pays only
                    // while TwitterFollowed is still 0 and then sets it to 1, so the callback and
                    // the resume path cannot both pay.
                    bool followSuccessful = AVTwitterUnity.Instance.FollowUser("Angry_Run",
                        (string userName) =>
                        {
                            if (PlayerData.TwitterFollowed == 0) CompleteReward(offerBtn);

                            PlayerData.TwitterFollowed = 1;
                            PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 0);
                            PlayerPrefs.Save();
                        }
                    );

                    // On failure the flag is saved for CheckForUncollectedRewards after a restart,
                    // and a completion is queued for the next resume.
                    if (!followSuccessful)
                    {
                        PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 1);
                        PlayerPrefs.Save();

                        OnAppResumeRewardCompletions += () =>
                        {
                            if (PlayerData.TwitterFollowed == 0) CompleteReward(offerBtn);

                            PlayerData.TwitterFollowed = 1;
                            PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 0);
                            PlayerPrefs.Save();
                        };
                    }
                }, 6
                );
            }

            if (shouldCreateTwitterTweetButton)
            {
                CreateOfferButton("Twitter", "Share!", "i-icon-reward-twitter", OfferWallSlot.eRewardType.Coins, Twitter_Tweet_Reward,
                (OfferWallSlot offerBtn) =>
                {
                    GoogleAnalytics.Instance.LogEvent("OfferWall", "Click Twitter Share", string.Empty, 0);

                    // Same pattern as follow, but guarded by hasGivenTwitter, and a successful
                    // share stores the current time, which hides the tile for the next 12 hours.
                    bool tweetSuccessful = AVTwitterUnity.Instance.PostMessage("I'm playing @Angry_Run! Can you beat my score?",
                        "http://bit.ly/1klYcJo", new string[] { "GranRun", "PunkBusting", "angryGran" }, () =>
                        {
                            //TWEET STUFF

                            if (!hasGivenTwitter)
                            {
                                CompleteReward(offerBtn);
                                hasGivenTwitter = true;
                            }

                            PlayerData.TwitterTweetTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                            PlayerPrefs.SetInt(TwitterTweetRewardToCollectKey, 0);
                            PlayerPrefs.Save();
                        }
                    );

                    if (!tweetSuccessful)
                    {
                        PlayerPrefs.SetInt(TwitterTweetRewardToCollectKey, 1);
                        PlayerPrefs.Save();
                        OnAppResumeRewardCompletions += () =>
                        {
                            //TWEET STUFF
                            if (!hasGivenTwitter)
                            {
                                CompleteReward(offerBtn);
                                hasGivenTwitter = true;
                            }

                            PlayerData.TwitterTweetTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                            PlayerPrefs.SetInt(TwitterTweetRewardToCollectKey, 0);
                            PlayerPrefs.Save();
                        };
                        
                    }
                }, 5
                );
            }
        }
    }
    
    /// <summary>
    /// Walks slots OfferWallAd1, OfferWallAd2 and so on until a slot has no ad or five tiles were
    /// added. Each ad URL is split on '#' into at most four parts (title, info, reward, key), the
    /// last keeping any further '#'. Ads without four parts are skipped but still advance the slot
    /// number.
    /// </summary>
    private void AddHouseAdOfferButtons()
    {
        string slotPrefix = "OfferWallAd";

        int nextIteration = 1;

        int addedHouseAds = 0;

        AVHouseAd houseAd = AVHouseAdManager.Manager.GetAdvertAtSlot(slotPrefix + nextIteration);
        while (houseAd != null && addedHouseAds < 5)
        {
            Debug.Log(houseAd.adURL);

            string[] segments = houseAd.adURL.Split(new[] { '#' }, 4);
            if (segments.Length == 4)
            {
                int reward = 0;
                int.TryParse(segments[2], out reward);
                // A reward that fails to parse or parses as 0 becomes 50.
                if (reward == 0) reward = 50;

                // Skipped if already listed by this object or clicked earlier, per the PlayerPrefs
                // mark.
                if (!HasAddedHouseAdRewardSlot(segments[3]) && PlayerPrefs.GetInt(houseAdRewardsPrefixKey + segments[3], 0) != 1)
                {
                    AddHouseAdRewardSlot(segments[3]);

                    addedHouseAds++;
                    // Copies the loop counter so the click closure keeps this slot's number rather
                    // than the value nextIteration has when the loop ends.
                    int adSlotIteration = nextIteration;
                    CreateOfferButton(segments[0], segments[1], null, OfferWallSlot.eRewardType.Coins, reward,
                        (slot) =>
                        {
                            GoogleAnalytics.Instance.LogEvent("OfferWall", "Click House Ad" + slotPrefix, string.Empty, 0);
                            
                            AVHouseAdInterface.OpenHouseAdUrl(segments[3], slotPrefix + adSlotIteration);
                            // The click is recorded before payout, and the reward lands 2 s later
                            // through DelayedRewardCompletion.
                            PlayerPrefs.SetInt(houseAdRewardsPrefixKey + segments[3], 1);

                            StartCoroutine(DelayedRewardCompletion(slot));
                        }, 0, houseAd.image
                    );
                }
            }

            nextIteration++;
            houseAd = AVHouseAdManager.Manager.GetAdvertAtSlot(slotPrefix + nextIteration);
        }
    }

    private bool HasAddedHouseAdRewardSlot(string url)
    {
        return HouseAdSlots.Contains(url);
    }

    private void AddHouseAdRewardSlot(string url)
    {
        if (!HasAddedHouseAdRewardSlot(url))
        {
            HouseAdSlots.Add(url);
        }
    }
    
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited.
    /// </summary>
    private void DestroyRewardButtons()
    {
        for (int i = m_RewardButtons.Count - 1; i >= 0; i--)
        {
            Destroy(m_RewardButtons[i].gameObject);
            m_RewardButtons.RemoveAt(i);
        }
        
        FeaturedReward = null;
    }

    /// <summary>
    /// Requests a reposition on the table; the wait only delays the coroutine's end.
    /// </summary>
    private IEnumerator DelayedReorderTable()
    {
        ScrollTable.repositionNow = true;
        yield return new WaitForSeconds(0.01f);
    }

    private IEnumerator DelayedRewardCompletion(OfferWallSlot slot)
    {
        yield return new WaitForSeconds(2.0f);
        CompleteReward(slot);
    }

    OfferWallSlot facebookOfferBtn;
    double lastLoadedTime;

    /// <summary>
    /// Instantiates the prefab matching rewardType, registers the tile in m_RewardButtons, parents
    /// it to the table at unit scale and local origin, and fills its text, reward and sprite or
    /// texture icon. The object name starts with listPriority; for example, the Facebook tile built
    /// second is named "7 Offer_btn_Coins 1".
    /// </summary>
    private OfferWallSlot CreateOfferButton(string title, string info, string iconSpriteName, OfferWallSlot.eRewardType rewardType, int reward, Action<OfferWallSlot> OnClick, int listPriority = 0, Texture2D iconTexture = null, bool isVideo = false)
    {
        GameObject buttonObject = null;

        if (rewardType == OfferWallSlot.eRewardType.Coins)
        {
            buttonObject = Instantiate(CoinOfferTilePrefab) as GameObject;
        }
        else if (rewardType == OfferWallSlot.eRewardType.Gems)
        {
            buttonObject = Instantiate(GemOfferTilePrefab) as GameObject;
        }
        else if (rewardType == OfferWallSlot.eRewardType.Random)
        {
            buttonObject = Instantiate(RandomOfferTilePrefab) as GameObject;
        }

        OfferWallSlot RewardButton = buttonObject.GetComponent<OfferWallSlot>();
        m_RewardButtons.Add(RewardButton);

        if (isVideo)
        {
            videoAdButtonObject = buttonObject;
        }

        buttonObject.transform.parent = ScrollTable.transform;
        buttonObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        buttonObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        if (iconTexture == null)
        {
            RewardButton.SetButtonInfo(title, info, iconSpriteName, rewardType, reward);
        }
        else
        {
            RewardButton.SetButtonInfo(title, info, null, rewardType, reward, iconTexture);
        }

        buttonObject.name = listPriority + " Offer_btn_" + rewardType + " " + (m_RewardButtons.Count - 1);

        // Every click logs to Flurry and plays the forward sound before the offer's own action,
        // which receives the tile so it can later be passed to CompleteReward.
        RewardButton.GetComponent<ButtonEventHandler>().onTouchUpInside += (object sender, EventArgs e) =>
        {
            Flurry.TrackEvent("OfferButton", title, "Button");
            AudioManager.PlayMenuForward();

            if (OnClick != null)
            {
                OnClick(RewardButton);
            }
        };

        // Only tiles with a priority above 0 request a table reorder here.
        if (listPriority > 0)
        {
            StartCoroutine(DelayedReorderTable());
        }

        return RewardButton;
    }

    /// <summary>
    /// A null tile is ignored. Coins and Gems pay RewardAmount; any other type goes to
    /// AwardRandomVideoReward. The tile is then destroyed, dropped from the list and the table
    /// re-sorted.
    /// </summary>
    private void CompleteReward(OfferWallSlot RewardButton)
    {
        if (RewardButton == null)
        {
            return;
        }

        //give the reward
        if (RewardButton.RewardType == OfferWallSlot.eRewardType.Coins)
        {

            AwardCoins(RewardButton.RewardAmount);
        }
        else if (RewardButton.RewardType == OfferWallSlot.eRewardType.Gems)
        {
            AwardGems(RewardButton.RewardAmount);
        }
        else
        {
            AwardRandomVideoReward();
        }

        Destroy(RewardButton.gameObject);
        m_RewardButtons.Remove(RewardButton);

        StartCoroutine(DelayedReorderTable());
    }

    /// <summary>
    /// Static so CheckForUncollectedRewards can pay without a menu instance; adds to PlayerData,
    /// mirrors the total into GameData, shows a message, refreshes the coin display and logs the
    /// reward to Flurry and Google Analytics.
    /// </summary>
    private static void AwardCoins(int amount)
    {
        //give the reward
        PlayerData.Coins += amount;
        GameData.CoinsToSpend = PlayerData.Coins;

        AVMsgBox.Show("Congratulations", "You earned " + amount + " Coins!");

        NMenuManager.Manager.UpdateMenuCoinDisplay();
        
        Flurry.TrackEvent("OfferWallReward", "Coins", amount.ToString(), " ", " ");
        GoogleAnalytics.TrackEvent("OfferWallReward", "Coins", amount.ToString(), amount);
    }

    private static void AwardGems(int amount)
    {
        //give the reward
        PlayerData.Gems += amount;
        GameData.GemsToSpend = PlayerData.Gems;

        // Singular wording only for exactly one gem.
        if (amount == 1)
        {
            AVMsgBox.Show("Congratulations", "You earned 1 Gem!");
        }
        else
        {
            AVMsgBox.Show("Congratulations", "You earned " + amount + " Gems!");
        }

        NMenuManager.Manager.UpdateMenuCoinDisplay();

        Flurry.TrackEvent("OfferWallReward", "Gems", amount.ToString(), " ", " ");
        GoogleAnalytics.TrackEvent("OfferWallReward", "Gems", amount.ToString(), amount);
    }

    /// <summary>
    /// amount starts at 1 and GetRandomReward may change it through ref while choosing the type;
    /// any type other than Coins is paid as gems. No analytics event is sent here.
    /// </summary>
    public static void AwardRandomVideoReward()
    {
        int amount = 1;

        OfferWallSlot.eRewardType rewardType = OfferWallSlot.GetRandomReward(ref amount);

        //give the reward
        if (rewardType == OfferWallSlot.eRewardType.Coins)
        {
            //give the reward
            AVMsgBox.Show("Video Reward", "You have received a random reward of " + amount + " coins!");
            PlayerData.Coins += amount;
            GameData.CoinsToSpend = PlayerData.Coins;
        }
        else
        {
            //give the reward
            AVMsgBox.Show("Video Reward", "You have received a random reward of " + amount + " gem!");
            PlayerData.Gems += amount;
            GameData.GemsToSpend = PlayerData.Gems;
        }

        NMenuManager.Manager.UpdateMenuCoinDisplay();
    }

    /// <summary>
    /// House-ad tiles are added on every open, and the music source stays off while the wall is
    /// shown; AnimatedHide turns it back on.
    /// </summary>
    public override void Show()
    {
        base.Show();
        
        AddHouseAdOfferButtons();
        musicSource.enabled = false;

        NGUITools.SetActive(ScrollPanel, true);
        ScrollTable.Reposition();

        StartCoroutine(AnimatedShow());

        if (GameConstants.CompileForKibaWebPortal)
        {
            BackButton.transform.localPosition = new Vector3(229f, 70f, -2.0f);
        }

        ScrollTable.repositionNow = true;
    }
    
    public void ScrollToPosition(int position)
    {
        UIDraggablePanel panel = ScrollPanel.GetComponent<UIDraggablePanel>();
        // The drag amount scales linearly with position; for example, position 1000 gives about
        // 0.275.
        panel.SetDragAmount(0.0f, 0.0002752546f * position, true);
        ScrollPanel.transform.localPosition = new Vector3(-160.0f, -ScrollPanel.GetComponent<UIPanel>().clipRange.y, 0.0f);
    }

    /// <summary>
    /// Resets the transforms, slides the scroll area in from the right, then about 0.067 s later
    /// raises the button bar from y -240.
    /// </summary>
    private IEnumerator AnimatedShow()
    {
        m_Animating = true;

        //reset positions
        ResetTransformsForAnimation();

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(0.06666667f);

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }

    private void ResetTransformsForAnimation()
    {
        ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);
        ScrollAnimatorParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
    }

    /// <summary>
    /// Re-enables music and cancels any pending auto video interstitial before the reverse
    /// animation; finishAction runs once both tweens have had time to finish.
    /// </summary>
    private IEnumerator AnimatedHide(Action finishAction)
    {
        musicSource.enabled = true;
        AVAdvertisingManager.Instance.CancelAutoShowVideoInterstitial();
        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));

        yield return new WaitForSeconds(0.06666667f);

        AVUtility.TweenPositionEaseInOut(ScrollAnimatorParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction();

        m_Animating = false;
    }

    private void DoubleCoinsButtonOnClick(object sender, System.EventArgs e)
    {
        AudioManager.PlayMenuForward();

        // The purchase is only requested when the in-app instance exists.
        if (AVInAppUnity.Instance != null)
        {
            AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.DoubleCoinsPurchase);
        }
    }

    private void BackButtonOnClick(object sender, System.EventArgs e)
    {
        if (!m_Animating)
        {
            AudioManager.PlayMenuBack();
            StartCoroutine(AnimatedHide(() => NMenuManager.Manager.PopMenu()));
        }
    }

    public override void OnBackButtonPressed()
    {
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return "OfferWall";
    }

    /// <summary>
    /// Acts only on resume. If the Facebook tile was not clicked in this session but a like check
    /// is pending and FacebookLiked is not 1, the like status is queried again; queued Twitter
    /// completions then run.
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        if (!pauseState)
        {
            if (didClickFB && facebookOfferBtn != null)
            {
            }
            else if (PlayerPrefs.GetInt(FacebookLikeCheckKey, 0) == 1 && PlayerData.FacebookLiked != 1)
            {
                AVFacebookUnity.Instance.GetUserHasLikedPage();
            }

            CompleteAnyResumeRewards();
        }
    }


    /// <summary>
    /// Multicast delegate of completions queued by failed Twitter actions, run once on the next
    /// resume.
    /// </summary>
    Action OnAppResumeRewardCompletions;

    bool didClickFB = false;

    /// <summary>
    /// Per-instance guard so a single share pays once even if both its callback and the resume path
    /// fire.
    /// </summary>
    bool hasGivenTwitter = false;


    bool DoesDeviceSuck()
    {
        return false;
    }

    public void DisplayVideo()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Pays flagged rewards from earlier runs. Facebook re-queries the like status and pays 1000
    /// only on a confirmed like. Twitter follow pays on the flag alone if not already followed, and
    /// the share flag pays without checking the share time. Each flag is cleared before coins are
    /// awarded.
    /// </summary>
    public static void CheckForUncollectedRewards()
    {
        //fb
        if (PlayerPrefs.GetInt(FacebookLikeCheckKey, 0) == 1 && PlayerData.FacebookLiked != 1)
        {
            AVFacebookUnity.Instance.OnFacebookPageLiked = null;
            AVFacebookUnity.Instance.OnFacebookPageLiked += () =>
            {
                PlayerPrefs.SetInt(FacebookLikeCheckKey, 0);
                PlayerData.FacebookLiked = 1;
                AVFacebookUnity.Instance.OnFacebookPageLiked = null;

                AwardCoins(Facebook_Like_Reward);
            };
            AVFacebookUnity.Instance.GetUserHasLikedPage();
        }

        if (PlayerPrefs.GetInt(TwitterFollowRewardToCollectKey, 0) == 1 && PlayerData.TwitterFollowed != 1)
        {
            PlayerPrefs.SetInt(TwitterFollowRewardToCollectKey, 0);
            PlayerData.TwitterFollowed = 1;

            AwardCoins(Twitter_Follow_Reward);
        }

        if (PlayerPrefs.GetInt(TwitterTweetRewardToCollectKey, 0) == 1)
        {
            //set as collected
            PlayerPrefs.SetInt(TwitterTweetRewardToCollectKey, 0);
            
            AwardCoins(Twitter_Tweet_Reward);
        }
    }
}
