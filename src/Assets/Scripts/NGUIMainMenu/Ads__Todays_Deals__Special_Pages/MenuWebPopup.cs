/*
 * Shows a popup with a close button and four buttons, each of which opens a fixed URL through
 * Application.OpenURL. Show starts a scale-up tween of ScaleParent and hides the advert banner.
 * The close button and the hardware back button both run AnimatedHide, which pops the current menu
 * through NMenuManager.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class MenuWebPopup : IMenu
{
    public GameObject ScaleParent;

    public ButtonEventHandler closeScreen;

    public ButtonEventHandler iosButton;
    public ButtonEventHandler androidButton;
    public ButtonEventHandler windowsButton;
    public ButtonEventHandler windowsPhoneButton;

    private void Start()
    {
        closeScreen.onTouchUpInside += CloseClick;
        iosButton.onTouchUpInside += IosOpenLink;
        androidButton.onTouchUpInside += AndroidOpenLink;
        windowsButton.onTouchUpInside += WindowsOpenLink;
        windowsPhoneButton.onTouchUpInside += WindowsPhoneOpenLink;
    }

    private void IosOpenLink(object sender, EventArgs e)
    {
        Application.OpenURL("https://itunes.apple.com/us/app/angry-gran-run/idYOUR_APP_ID?mt=8");
    }

    private void AndroidOpenLink(object sender, EventArgs e)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.torriro.angrygranrun");
    }

    private void WindowsOpenLink(object sender, EventArgs e)
    {
        Application.OpenURL("http://www.windowsphone.com/en-us/store/app/angry-gran-run/YOUR_APP_ID");
    }

    private void WindowsPhoneOpenLink(object sender, EventArgs e)
    {
        Application.OpenURL("http://www.amazon.com/TorriRo-com-Ltd-Angry-Gran-Run/dp/YOUR_APP_ID");
    }

    private void CloseClick(object sender, EventArgs e)
    {
        // Close pops the menu without the back sound that the back-button path plays.
        StartCoroutine(AnimatedHide(() => NMenuManager.Manager.PopMenu()));
    }

    public override void Show()
    {
        base.Show();
        StartCoroutine(AnimatedShow());
        AVAdwhirlManager.Instance.HideAdvert();
    }

    /// <summary>
    /// Snaps the panel to a quarter of its size and eases it up to full size over 0.75 s; the final
    /// wait only ends the coroutine once the tween should be done, and nothing waits on it.
    /// </summary>
    private IEnumerator AnimatedShow()
    {
        ScaleParent.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        TweenScale scaleTween = TweenScale.Begin(ScaleParent, 0.75f, Vector3.one);
        scaleTween.method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.75f);
    }

    /// <summary>
    /// Runs finishAction at once and ends without any tween, so closing is immediate even though it
    /// is started as a coroutine.
    /// </summary>
    private IEnumerator AnimatedHide(Action finishAction)
    {
        finishAction();

        yield break;
    }

    private void BackButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuBack();
        StartCoroutine(AnimatedHide(() => NMenuManager.Manager.PopMenu()));
    }

    /// <summary>
    /// The hardware back button goes through BackButtonOnClick with a null sender and null args,
    /// which that handler never reads.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        print("Called");
        BackButtonOnClick(null, null);
    }

    public override string ToString()
    {
        return string.Format("Menu Coming Soon");
    }
}
