/*
 * Runs a seven-day stamp card panel. Show loads CupidDaysData, lays out stamps for the days
 * already completed, slides the panel in, then stamps any newly completed day and saves
 * afterwards. Reaching seven days, through stamps or through the purchase callback, runs
 * FinalReward. FinalReward clears the card piece by piece, enlarges CupidObject, reveals the
 * costume button and sets PlayerData.SkinCupidUnlocked. The show and hide coroutines raise
 * m_Animating, so close and back presses are ignored while the panel moves or stamps. While
 * m_IsShowing is true, Update spins the two sparkle sprites and pulses one of them at random
 * intervals.
 */
using UnityEngine;
using System;
using System.Collections;

public class MenuCupid : IMenu
{
	/// <summary>
	/// Number of hearts emitted at once by FireNewDayParticles for each new stamp.
	/// </summary>
	private const int STARBURST_MAX_PARTICLES = 20;
	/// <summary>
	/// Time for a stamp to drop from four times its size to its resting scale of 99.
	/// </summary>
	private const float STAMP_DURATION = 0.25f;
	private const float FADE_OUT_TIME = 0.4f;
	private const float QUICK_FADE_OUT_TIME = 0.05f;
	
	public ButtonEventHandler CloseButtonHandler;
	public ButtonEventHandler BuyNowButtonHandler;
	public ButtonEventHandler CostumeButtonHandler;
	public ParticleSystem HeartsBurstParticles;
	public ParticleSystem HeartParticles;
	public GameObject PanelParentGameObject;
	public GameObject TitleSparkleSprite;
	public GameObject DaysRemainingSparkleSprite;
	public GameObject CupidObject;
	public UITexture WhiteScreen;
	
	public GameObject[] DayStamps;
	public GameObject[] DayLabels;
	public GameObject[] DaysRemainingTextPieces;
	public GameObject[] LabelTags;
	
	public GameObject[] NumberSparkles;
	
	public UILabel DaysRemainingLabel;
	public UILabel UnlockedCostumeLabel;
	
	private static Vector3 TinyScale = new Vector3(0.001f, 0.001f, 0.001f);
	/// <summary>
	/// Seconds left before Update pulses another sparkle; it starts at zero, so the first pulse
	/// begins on the first shown frame.
	/// </summary>
	public float m_TimeUntilNextSparkle = 0f;
	
	private bool m_Animating = false;
	private bool m_IsShowing = false;
	
	private void Start()
	{
		if (CloseButtonHandler != null)
		{
			CloseButtonHandler.onTouchUpInside += OnCloseButtonPressed;
		}
		if (BuyNowButtonHandler != null)
		{
			BuyNowButtonHandler.onTouchUpInside += OnBuyNowButtonPressed;
		}
		if (CostumeButtonHandler != null)
		{
			CostumeButtonHandler.onTouchUpInside += OnCostumeButtonPressed;
		}
		
		for (int i = 0; i < NumberSparkles.Length; ++i)
		{
			NumberSparkles[i].SetActive(false);
		}
		
		// Completing Cupid7DaysPurchase calls OnBuyNowPurchaseBought, which starts the reward
		// sequence.
		AVInAppUnity.Cupid7DaysPurchase.OnBought = OnBuyNowPurchaseBought;
		
		// When AVUtility.IsIOSDeviceGash() returns true, the looping heart particles are switched
		// off.
		if(AVUtility.IsIOSDeviceGash())
		{
			HeartParticles.gameObject.SetActive(false);
		}
	}
	
	private void Update()
	{
		if (m_IsShowing)
		{
			TitleSparkleSprite.transform.Rotate(0f, 0f, 400f * Time.deltaTime);
			DaysRemainingSparkleSprite.transform.Rotate(0f, 0f, 400f * Time.deltaTime);
			
			// Each pulse is followed by a random wait of 1 to 5 seconds, and each pulse picks the
			// title sparkle or the days-remaining sparkle with equal chance.
			m_TimeUntilNextSparkle -= Time.deltaTime;
			if (m_TimeUntilNextSparkle <= 0f)
			{
				m_TimeUntilNextSparkle = UnityEngine.Random.Range(1f, 5f);
				StartCoroutine(ScaleUpDownSparkle((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? TitleSparkleSprite : DaysRemainingSparkleSprite, 1f));
			}
		}
	}
	
	public override void Show()
	{
		// Data is loaded before ResetAnimations, because ResetAnimations reads NumberDaysCompleted
		// to choose the layout.
		CupidDaysData.LoadData();
		m_IsShowing = true;
		ResetAnimations();
		StartCoroutine(AnimatedShow());
		base.Show();
	}
	
	public override void Hide()
	{
		// Clearing the flag stops Update from spinning sparkles and from starting new pulses.
		m_IsShowing = false;
		
		base.Hide();
	}
	
	/// <summary>
	/// Puts the panel offscreen and sets each element to its state before AnimatedShow runs. With
	/// seven or more days completed it shows the finished layout directly: the costume label and
	/// button, and Cupid enlarged at the same place FinalReward tweens it to, with no stamps.
	/// </summary>
	private void ResetAnimations()
	{
		PanelParentGameObject.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f);
		TitleSparkleSprite.transform.localScale = TinyScale;
		DaysRemainingSparkleSprite.transform.localScale = TinyScale;
		
		WhiteScreen.alpha = 0f;
		
		if (CupidDaysData.NumberDaysCompleted >= 7)
		{
			UnlockedCostumeLabel.gameObject.SetActive(true);
			CostumeButtonHandler.gameObject.SetActive(true);
			BuyNowButtonHandler.gameObject.SetActive(false);
			DaysRemainingLabel.gameObject.SetActive(false);
			LabelTags[0].SetActive(false);
			LabelTags[1].SetActive(false);
			DaysRemainingTextPieces[0].SetActive(false);
			DaysRemainingTextPieces[1].SetActive(false);
			
			CupidObject.transform.localPosition = new Vector3(0f, -50f, CupidObject.transform.localPosition.z);
			CupidObject.transform.localScale = new Vector3(1200f, 1200f, 1200f);
			for (int i = 0; i < DayStamps.Length; ++i)
			{
				SetStampActive(i, false);
			}
		}
		else
		{
			UnlockedCostumeLabel.gameObject.SetActive(false);
			CostumeButtonHandler.gameObject.SetActive(false);
			BuyNowButtonHandler.gameObject.SetActive(true);
			
			// Stamps for completed days show at their resting scale of 99, and the rest shrink to
			// TinyScale so StampNumber can drop them in. With 3 days done, indices 0 to 2 show, 3
			// onward are hidden, and the label reads 4.
			for (int i = 0; i < DayStamps.Length; ++i)
			{
				if (i > (CupidDaysData.NumberDaysCompleted - 1))
				{
					DayStamps[i].transform.localScale = TinyScale;
				}
				else
				{
					DayStamps[i].transform.localScale = new Vector3(99f, 99f, 99f);
				}
			}
			
			DaysRemainingLabel.text = Mathf.Max(0, (7 - CupidDaysData.NumberDaysCompleted)).ToString();
		}
	}
	
	/// <summary>
	/// Toggles the stamp, day label and sparkle at one index together, so DayLabels and
	/// NumberSparkles must be at least as long as DayStamps.
	/// </summary>
	private void SetStampActive(int index, bool state)
	{
		DayStamps[index].SetActive(state);
		DayLabels[index].SetActive(state);
		NumberSparkles[index].SetActive(state);
	}
	
	/// <summary>
	/// Holds m_Animating through the slide-in and any stamping and final reward started by
	/// CheckForNewDays, so the panel cannot be closed mid-sequence.
	/// </summary>
	private IEnumerator AnimatedShow()
	{
		m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(PanelParentGameObject, FADE_OUT_TIME, Vector3.zero);
		
		yield return new WaitForSeconds(FADE_OUT_TIME);
		
		yield return StartCoroutine(CheckForNewDays());
		
		m_Animating = false;
	}
	
	private IEnumerator AnimatedHide(Action finishAction)
	{
		m_Animating = true;
		
		AVUtility.TweenPositionEaseInOut(PanelParentGameObject, FADE_OUT_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, 0f, 0f));
		
		yield return new WaitForSeconds(FADE_OUT_TIME);
		
		// The caller's action runs only once the panel is fully offscreen; OnBackButtonPressed
		// passes the menu pop here.
		finishAction.Invoke();
		
		m_Animating = false;
	}
	
	private IEnumerator CheckForNewDays()
	{
		// When the check reports a newly completed day, the newest index is stamped, so a count of
		// 4 stamps index 3. Saving follows the stamp animation, and a count that reaches 7 goes
		// straight on to FinalReward.
		if (CupidDaysData.CheckNumberOfDaysCompleted())
		{
			yield return StartCoroutine(StampNumber(CupidDaysData.NumberDaysCompleted - 1));
			CupidDaysData.SaveData();
			if (CupidDaysData.NumberDaysCompleted >= 7)
			{
				yield return StartCoroutine(FinalReward());
			}
		}
	}
	
	private void OnBuyNowButtonPressed(System.Object sender, EventArgs e)
	{
		AVInAppUnity.Instance.RequestPurchase(AVInAppUnity.Cupid7DaysPurchase);
	}
	
	private void OnBuyNowPurchaseBought()
	{
		StartCoroutine(PerformPurchaseAnimation());
	}
	
	private IEnumerator PerformPurchaseAnimation()
	{
		// Waits one second, then polls each frame until AVMsgBox reports no open dialog, so the
		// reward plays after any purchase message closes. The purchase is recorded and saved
		// before the animation starts.
		yield return new WaitForSeconds(1f);
		
		while (AVMsgBox.IsShowingDialog())
		{
			yield return new WaitForEndOfFrame();
		}
		
		CupidDaysData.PurchaseMade();
		CupidDaysData.SaveData();
		
		yield return StartCoroutine(FinalReward());
	}
	
	private void OnCostumeButtonPressed(System.Object sender, EventArgs e)
	{
		NMenuManager.Manager.DisplayCostumePanel(15, true);
	}
	
	private void OnCloseButtonPressed(System.Object sender, EventArgs e)
	{
		OnBackButtonPressed();
	}
	
	public override void OnBackButtonPressed()
	{
		// Ignored while a show, hide or stamp sequence holds m_Animating.
		if (!m_Animating)
		{
			StartCoroutine(AnimatedHide(() => { NMenuManager.Manager.PopMenu(); }));
		}
	}
	
	private IEnumerator StampNumber(int day)
	{
		// An index beyond DayStamps does nothing at all: no sound, no shake and no label update.
		if (day < DayStamps.Length)
		{
			// A zero-length alpha tween hides the stamp at once. It then shrinks from 396 to its
			// resting 99, a quarter of the size, while fading in over STAMP_DURATION.
			TweenAlpha.Begin(DayStamps[day], 0f, 0f);
			DayStamps[day].transform.localScale = new Vector3(396f, 396f, 396f);
			TweenScale.Begin(DayStamps[day], STAMP_DURATION, new Vector3(99f, 99f, 99f)).method = UITweener.Method.EaseIn;
			TweenAlpha.Begin(DayStamps[day], STAMP_DURATION, 1f);
			
			// The sound and shake start 0.02 seconds before the drop finishes, at about the moment
			// the stamp lands.
			yield return new WaitForSeconds(STAMP_DURATION - 0.02f);
			
			AudioManager.Manager.PlaySound(AudioManager.Manager.Stamp);
			yield return StartCoroutine(ShakeBoard());
			
			// Remaining days come from the stamped index: day 2 is the third day, so the label
			// reads 4.
			DaysRemainingLabel.text = (7 - (day + 1)).ToString();
			
			FireNewDayParticles();
		}
	}
	
	private void FireNewDayParticles()
	{
		HeartsBurstParticles.Emit(STARBURST_MAX_PARTICLES);
		AudioManager.Manager.PlaySound(AudioManager.Manager.Sparkle);
	}
	
	/// <summary>
	/// Squeezes the panel to 0.975, back to 1, to 0.99 and back to 1. The coroutine returns as the
	/// last 0.2-second tween starts, 0.25 seconds after it began.
	/// </summary>
	private IEnumerator ShakeBoard()
	{
		TweenScale.Begin(PanelParentGameObject, QUICK_FADE_OUT_TIME, new Vector3(0.975f, 0.975f, 1f));
		
		yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
		
		TweenScale.Begin(PanelParentGameObject, 0.1f, Vector3.one);
		
		yield return new WaitForSeconds(0.1f);
		
		TweenScale.Begin(PanelParentGameObject, 0.1f, new Vector3(0.99f, 0.99f, 1f));
		
		yield return new WaitForSeconds(0.1f);
		
		TweenScale.Begin(PanelParentGameObject, 0.2f, Vector3.one);
	}
	
	/// <summary>
	/// Grows the sprite to (52, 63, 1) over half of time, then shrinks it to TinyScale over the
	/// other half; with time 1, each half is 0.5 seconds.
	/// </summary>
	private IEnumerator ScaleUpDownSparkle(GameObject sparkleSprite, float time)
	{
		TweenScale ts = TweenScale.Begin(sparkleSprite, time / 2f, new Vector3(52f, 63f, 1f));
		ts.method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(time / 2f);
		
		ts = TweenScale.Begin(sparkleSprite, time / 2f, TinyScale);
		ts.method = UITweener.Method.EaseInOut;
	}
	
	/// <summary>
	/// The costume button is revealed and the unlock flag is set only at the very end, after the
	/// whole card has cleared and Cupid has moved.
	/// </summary>
	private IEnumerator FinalReward()
	{
		TweenAlpha.Begin(BuyNowButtonHandler.gameObject, FADE_OUT_TIME, 0f);
		
		yield return new WaitForSeconds(FADE_OUT_TIME);
		
		BuyNowButtonHandler.gameObject.SetActive(false);
		
		StartCoroutine(LabelTagsFall());
		
		yield return new WaitForSeconds(FADE_OUT_TIME);
		
		// Stamps clear from the last index down to 3, then 1 and 2, then 0, each 0.05 seconds
		// after the one before. With seven labels the order is 6, 5, 4, 3, 1, 2, 0.
		for (int i = DayLabels.Length - 1; i >= 3; --i)
		{
			StartCoroutine(FadeOutStamp(i));
			yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
		}
		
		for (int i = 1; i < 3; ++i)
		{
			StartCoroutine(FadeOutStamp(i));
			yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
		}
		
		// This loop runs once, for index 0.
		for (int i = 0; i >= 0; --i)
		{
			StartCoroutine(FadeOutStamp(i));
			yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
		}
		
		for (int i = 0; i < DaysRemainingTextPieces.Length; ++i)
		{
			TweenAlpha.Begin(DaysRemainingTextPieces[i], FADE_OUT_TIME, 0f);
		}
		TweenAlpha.Begin(DaysRemainingLabel.gameObject, FADE_OUT_TIME, 0f);
		
		yield return new WaitForSeconds(FADE_OUT_TIME);
		
		// Same position and scale that ResetAnimations sets directly for a completed card, so
		// reopening the menu matches the end of this animation.
		TweenPosition.Begin(CupidObject, FADE_OUT_TIME, new Vector3(0f, -50f, CupidObject.transform.localPosition.z)).method = UITweener.Method.EaseInOut;
		TweenScale.Begin(CupidObject, FADE_OUT_TIME, new Vector3(1200f, 1200f, 1200f));
		
		yield return new WaitForSeconds(FADE_OUT_TIME + 0.2f);
		
		UnlockedCostumeLabel.gameObject.SetActive(true);
		UnlockedCostumeLabel.alpha = 0f;
		TweenAlpha.Begin(UnlockedCostumeLabel.gameObject, 0.2f, 1f);
		
		CostumeButtonHandler.gameObject.SetActive(true);
		// The zero-length tween sets the button's alpha to 0 before the 0.2-second fade up to 1.
		TweenAlpha.Begin(CostumeButtonHandler.gameObject, 0f, 0f);
		TweenAlpha.Begin(CostumeButtonHandler.gameObject, 0.2f, 1f);
		
		PlayerData.SkinCupidUnlocked = 1;
	}
	
	/// <summary>
	/// Pops one stamp and its label: each shrinks to three quarters in 0.05 seconds, then grows to
	/// one and a half times while fading over 0.4 seconds. 74.25 and 148.5 are 0.75 and 1.5 times
	/// the resting stamp scale of 99.
	/// </summary>
	private IEnumerator FadeOutStamp(int index)
	{
		Vector3 startingScale = DayLabels[index].transform.localScale;
		Vector3 NumberSparklesScale = NumberSparkles[index].transform.localScale;
		
		// The sparkle grows from 0.01 to 1.5 times its stored scale and fades after 0.4 seconds.
		// When AVUtility.IsIOSDeviceGash() is true, the stamp is simply deactivated and the
		// sparkle is left alone.
		if (!AVUtility.IsIOSDeviceGash())
		{
			NumberSparkles[index].SetActive(true);
			NumberSparkles[index].transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			TweenScale.Begin(NumberSparkles[index], FADE_OUT_TIME + 0.2f, NumberSparklesScale * 1.5f);
			
			TweenAlpha.Begin(DayStamps[index], FADE_OUT_TIME, 0f);
			TweenScale.Begin(DayStamps[index], QUICK_FADE_OUT_TIME, new Vector3(74.25f, 74.25f, 74.25f)).method = UITweener.Method.EaseInOut;
		}
		else
		{
			DayStamps[index].SetActive(false);
		}
		
		TweenAlpha.Begin(DayLabels[index], FADE_OUT_TIME, 0f);
		TweenScale.Begin(DayLabels[index], QUICK_FADE_OUT_TIME, startingScale * 0.75f).method = UITweener.Method.EaseInOut;
		
		yield return new WaitForSeconds(QUICK_FADE_OUT_TIME);
		
		TweenScale.Begin(DayLabels[index], TWEEN_SCALE_TIME, startingScale * 1.5f).method = UITweener.Method.EaseInOut;
		
		if (!AVUtility.IsIOSDeviceGash())
		{
			TweenScale.Begin(DayStamps[index], TWEEN_SCALE_TIME, new Vector3(148.5f, 148.5f, 148.5f)).method = UITweener.Method.EaseInOut;
			
			yield return new WaitForSeconds(FADE_OUT_TIME);
			
			TweenAlpha.Begin(NumberSparkles[index], FADE_OUT_TIME + 0.2f, 0f).method = UITweener.Method.EaseInOut;
		}
	}
	
	/// <summary>
	/// Moves each tag along a projectile path with its own launch velocity and a shared gravity,
	/// stepping position before velocity each frame.
	/// </summary>
	private IEnumerator LabelTagsFall()
	{
		if (AVUtility.IsIOSDeviceGash())
		{
			LabelTags[0].SetActive(false);
			LabelTags[1].SetActive(false);
			yield break;
		}
		
		Vector3 positionOffsetA = Vector3.one;
		Vector3 positionOffsetB = Vector3.one;
		Vector3 velocityB = new Vector3(150f, 250f, 0f);
		Vector3 velocityA = new Vector3(200f, 150f, 0f);
		Vector3 gravity = new Vector3(0f, -1750f, 0f);
		
		Vector3[] startingPositions = { LabelTags[0].transform.localPosition,
										LabelTags[1].transform.localPosition };
		
		// Only tag A's offset ends the loop. That happens after about 1.16 seconds, when y = 1 +
		// 150t - 875t² passes -1000; tag B is then near -885.
		while (positionOffsetA.y > -1000f)
		{
			positionOffsetA += velocityA * Time.deltaTime;
			velocityA += gravity * Time.deltaTime;
			
			positionOffsetB += velocityB * Time.deltaTime;
			velocityB += gravity * Time.deltaTime;
			
			LabelTags[0].transform.localPosition = startingPositions[0] + positionOffsetA;
			LabelTags[1].transform.localPosition = startingPositions[1] + positionOffsetB;
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public override string ToString()
	{
		return string.Format("7 Days of Love");
	}
}
