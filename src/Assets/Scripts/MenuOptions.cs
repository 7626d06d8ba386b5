/*
 * Options menu with three sliders (lean sensitivity, sound, music) and back, privacy-policy and
 * feedback buttons. Start wires the button handlers and loads the slider values from PlayerData,
 * and Show reloads them each time the menu opens before sliding the rows in. Slider changes stay
 * local until the back button, or the device back key through OnBackButtonPressed, writes each
 * changed value to PlayerData and GameData, logs it to Flurry, then animates the rows out and pops
 * the menu. Only the music slider acts while it is dragged, setting the main camera's audio
 * volume.
 */
using System;
using System.Collections;
using UnityEngine;

public class MenuOptions : IMenu
{
    public ButtonEventHandler BackButton;
    public ButtonEventHandler PrivacyPolicyButton;
    public ButtonEventHandler SendFeedbackButton;
    public UISlider SensitivitySlider;
    public UISlider SoundSlider;
    public UISlider MusicSlider;

    public GameObject SensParent;
    public GameObject SoundParent;
    public GameObject MusicParent;
    public GameObject ButtonParentObject;
    public UILabel versionText;

    /// <summary>
    /// True while a show or hide coroutine runs; BackButtonOnClick checks it so a second back press
    /// during a tween does not start another hide and pop the menu twice.
    /// </summary>
    private bool m_Animating;
    private bool m_UsingBasicShaders;

    private float TabXOffscreenOffset = 768f;

    private void Start()
    {
        versionText.text = "Version: " + GameConstants.VersionBase() +
            Environment.NewLine + "Created By TorriRo.com LTD" + Environment.NewLine + "Support:[FFAA00] support@torriro.com[-]";

        BackButton.onTouchUpInside += BackButtonOnClick;
        PrivacyPolicyButton.onTouchUpInside += PrivacyPolicyButton_onTouchUpInside;
        SendFeedbackButton.onTouchUpInside += FeedbackButtonOnClick;

        SensitivitySlider.sliderValue = PlayerData.Sensitivity;
        // With no receiver and no function name, the sensitivity slider sends no change message;
        // its value is only read when the menu closes. The sound slider below is set up the same
        // way.
        SensitivitySlider.eventReceiver = null;
        SensitivitySlider.functionName = string.Empty;

        SoundSlider.sliderValue = PlayerData.Sound;
        SoundSlider.eventReceiver = null;
        SoundSlider.functionName = string.Empty;

        MusicSlider.sliderValue = PlayerData.Music;
        // The music slider alone messages this object, so OnMusicSliderChanged can preview the
        // volume live while it is dragged.
        MusicSlider.eventReceiver = gameObject;
        MusicSlider.functionName = "OnMusicSliderChanged";

        // Matches the camera's music volume to the stored level before any drag happens.
        Camera.main.audio.volume = MusicSlider.sliderValue;

        TabXOffscreenOffset = Mathf.Max(TabXOffscreenOffset, Screen.width);
    }

    private void PrivacyPolicyButton_onTouchUpInside(object sender, EventArgs e)
    {
        Application.OpenURL("http://www.torriro.com/privacy.php");
    }

    public override void Show()
    {
        // Re-read on every open so the sliders reflect PlayerData even if it changed while this
        // menu was hidden.
        SensitivitySlider.sliderValue = PlayerData.Sensitivity;
        SoundSlider.sliderValue = PlayerData.Sound;
        MusicSlider.sliderValue = PlayerData.Music;

        base.Show();

        StartCoroutine(AnimatedShow());
    }

    /// <summary>
    /// Snaps the button bar down to y -240 and each row off to the right at its own height, then
    /// tweens them back to x 0 with 0.04 s between rows, so the rows arrive one after another and
    /// the button bar rises with the music row. m_Animating stays true for a full
    /// TWEEN_POSITION_TIME after the last tween starts.
    /// </summary>
    private IEnumerator AnimatedShow()
    {
        m_Animating = true;

        //reset positions
        ButtonParentObject.transform.localPosition = new Vector3(0.0f, -240.0f, 0.0f);

        SensParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -300.0f, 0.0f);
        SoundParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -500.0f, 0.0f);
        MusicParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset, -700.0f, 0.0f);

        AVUtility.TweenPositionEaseInOut(SensParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -300.0f, 0.0f));

        yield return new WaitForSeconds(0.04f);

        AVUtility.TweenPositionEaseInOut(SoundParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -500.0f, 0.0f));
        
        yield return new WaitForSeconds(0.04f);

        AVUtility.TweenPositionEaseInOut(MusicParent, TWEEN_POSITION_TIME, new Vector3(0.0f, -700.0f, 0.0f));
        
        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, 0.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        m_Animating = false;
    }

    /// <summary>
    /// Mirror of AnimatedShow: rows leave in the same staggered order. finishAction runs only after
    /// the last tween has had time to finish, and m_Animating is cleared after it.
    /// </summary>
    private IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;

        AVUtility.TweenPositionEaseInOut(SensParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -300.0f, 0.0f));

        yield return new WaitForSeconds(0.04f);

        AVUtility.TweenPositionEaseInOut(SoundParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -500.0f, 0.0f));

        yield return new WaitForSeconds(0.04f);

        AVUtility.TweenPositionEaseInOut(MusicParent, TWEEN_POSITION_TIME, new Vector3(NMenuManager.TabXOffscreenOffset, -700.0f, 0.0f));

        AVUtility.TweenPositionEaseInOut(ButtonParentObject, TWEEN_POSITION_TIME, new Vector3(0.0f, -240.0f, 0.0f));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);

        finishAction();

        m_Animating = false;
    }

    private void BackButtonOnClick(object sender, EventArgs e)
    {
        // Each setting is stored and logged only when the slider differs from the stored value.
        // The logged value is rounded to one decimal, so 0.4567 is sent as 0.5.
        if (PlayerData.Sensitivity != SensitivitySlider.sliderValue)
        {
            PlayerData.Sensitivity = SensitivitySlider.sliderValue;
            Flurry.TrackEvent("LeanChanged", Math.Round(SensitivitySlider.sliderValue, 1).ToString(), "Lean");
        }

        if (PlayerData.Sound != SoundSlider.sliderValue)
        {
            PlayerData.Sound = SoundSlider.sliderValue;
            // GameData gets the same volume as PlayerData, so both hold the new value once the
            // menu closes.
            GameData.OptionSoundVolume = SoundSlider.sliderValue;
            Flurry.TrackEvent("SoundChanged", Math.Round(SoundSlider.sliderValue, 1).ToString(), "Sound");
        }

        if (PlayerData.Music != MusicSlider.sliderValue)
        {
            PlayerData.Music = MusicSlider.sliderValue;
            GameData.OptionMusicVolume = MusicSlider.sliderValue;
            Flurry.TrackEvent("MusicChanged", Math.Round(MusicSlider.sliderValue, 1).ToString(), "Music");
        }

        // Settings are saved even while an animation runs; only the back sound and the hide are
        // skipped then.
        if (!m_Animating)
        {
            AudioManager.PlayMenuBack();
            StartCoroutine(AnimatedHide(() => NMenuManager.Manager.PopMenu()));
        }
    }

    private void FeedbackButtonOnClick(object sender, EventArgs e)
    {
        SendEmail();
    }

    private void SendEmail()
    {
        string email = "support@torriro.com";
        // The subject carries the version number; subject and body are escaped separately so they
        // fit into the mailto query string.
        string subject = (MyEscapeURL("Angry Gran Run: Feedback (" + GameConstants.VersionNumber + ")"));
        string body = MyEscapeURL("I have some feedback.");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public override void OnBackButtonPressed()
    {
        // The device back key takes the same path as the on-screen button, passing null sender and
        // args, which the handler does not read.
        BackButtonOnClick(null, null);
    }

    public void OnMusicSliderChanged(object val)
    {
        // val arrives boxed from the slider's message; the cast expects a float.
        Camera.main.audio.volume = (float)val;
    }

    public override string ToString()
    {
        return "Options";
    }
}
