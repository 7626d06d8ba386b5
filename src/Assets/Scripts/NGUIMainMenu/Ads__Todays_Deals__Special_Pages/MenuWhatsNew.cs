/*
 * Slides a what's-new panel in from one side and out the other, fills its text from server data,
 * and offers a button that opens the store listing. Start sets the version label and attaches the
 * button handlers. Show fills the update text and starts the slide-in. The close button and the
 * hardware back button both go through BackButtonOnClick, which does nothing while m_Animating is
 * set and otherwise slides the panel out before popping the menu.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class MenuWhatsNew : IMenu
{
    public WhatsNewServerData whatsNew;
    public GameObject TransformParent;
    public GameObject backdrop;
    public ButtonEventHandler CloseAdButton;
    public ButtonEventHandler OpenStore;
    public UILabel versionNumber;
    public UILabel updateText;

    // flags
    private bool m_Animating;

    private void Start()
    {
        CloseAdButton.onTouchUpInside += BackButtonOnClick;
        OpenStore.onTouchUpInside += OpenStoreButtonOnClick;

        versionNumber.text = "Current Version " + GameConstants.VersionBase();
    }

    public override void Show()
    {
        base.Show();

        // A null or empty description leaves the label's existing text in place.
        if (!String.IsNullOrEmpty(whatsNew.updateDescription))
        {
            updateText.text = whatsNew.updateDescription;
        }

        StartCoroutine(AnimatedShow());
    }

    private IEnumerator AnimatedShow()
    {
        m_Animating = true;
        AVDebug.Log("Animating advert");

        // set initial position
        AVDebug.Log("Setting advert position off-screen");
        // The start position is right of the screen by the tab offset plus the backdrop's width,
        // so the panel begins fully hidden; AnimatedHide mirrors this offset to the left.
        TransformParent.transform.localPosition = new Vector3(NMenuManager.TabXOffscreenOffset + backdrop.transform.localScale.x, 0, 0);
        AVDebug.Log("Tweening position");
        AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, Vector3.zero);

        AVDebug.Log("Waiting for tween to end");
        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        AVDebug.Log("Finished animating advert");

        m_Animating = false;
    }

    private IEnumerator AnimatedHide(Action finishAction)
    {
        m_Animating = true;
        AVUtility.TweenPositionEaseInOut(TransformParent, TWEEN_POSITION_TIME, new Vector3(-NMenuManager.TabXOffscreenOffset - backdrop.transform.localScale.x, 0, 0));

        yield return new WaitForSeconds(TWEEN_POSITION_TIME);
        // The pop runs only after the slide-out wait, so the menu stays on screen until the tween
        // has ended.
        finishAction();
        m_Animating = false;
    }

    private void OpenStoreButtonOnClick(object sender, EventArgs e)
    {
        print("Opening AGR Store");
        Application.OpenURL("market://details?id=com.torriro.angrygranrun");
    }

    private void BackButtonOnClick(object sender, EventArgs e)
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
        return string.Format("Dynamic Advert");
    }
}
