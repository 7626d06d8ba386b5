/*
 * Shows or hides three web-ad buttons depending on which menu is current, and opens a fixed web
 * page when one is tapped. Start attaches each button's touch-up event to a handler. Each handler
 * calls one of the public static link openers, which other code can also call without an instance.
 * Show reads CurrentMenu once to choose which buttons are visible, so that field must be set
 * before Show runs.
 */
using System;
using UnityEngine;

public class MenuWebBranding : IMenu
{
    public ButtonEventHandler IPhoneAdButton;
    public ButtonEventHandler AndroidAdButton;
    public ButtonEventHandler PlayBox10Button;

	/// <summary>
	/// Show tests the type of this menu to pick button visibility; a null value matches no type
	/// test and falls to the branch that hides all three buttons.
	/// </summary>
	public IMenu CurrentMenu;

    /// <summary>
    /// Appended as the utm_medium query value to every link this class opens, so all three pages
    /// carry the same tracking tag.
    /// </summary>
    private static readonly string UTM_MEDIUM = "angrygranrunindia";

    private void Start()
    {
        IPhoneAdButton.onTouchUpInside += OnIPhoneAdPressed;
        AndroidAdButton.onTouchUpInside += OnAndroidAdPressed;
        PlayBox10Button.onTouchUpInside += OnBox10AdPressed;
    }

    private void OnIPhoneAdPressed(object sender, EventArgs e)
    {
        OpenIPhoneLink();
    }

    private void OnAndroidAdPressed(object sender, EventArgs e)
    {
        OpenAndroidLink();
    }

    private void OnBox10AdPressed(object sender, EventArgs e)
    {
        OpenBox10Link();
    }

    public override void Show()
    {
        base.Show();

        //Only Display on Main Menu, Play, Store, Daily Task, Missions, Costume Select and Death

        if (CurrentMenu is MenuMain)
        {
            // The main menu is the only case that shows all three buttons.
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, true);
        }
        else if (CurrentMenu is MenuStore)
        {
            // The store, daily task, missions, costume and death menus show the two platform ad
            // buttons and hide the third; these five branches set identical states.
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuDailyTask)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuMissions)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuCostume)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuDeath)
        {
            NGUITools.SetActive(IPhoneAdButton.gameObject, true);
            NGUITools.SetActive(AndroidAdButton.gameObject, true);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
        else if (CurrentMenu is MenuPlay)
        {
            // The play menu is the reverse case: only the third button shows.
            NGUITools.SetActive(IPhoneAdButton.gameObject, false);
            NGUITools.SetActive(AndroidAdButton.gameObject, false);
            NGUITools.SetActive(PlayBox10Button.gameObject, true);
        }
        else
        {
            // Any other menu, or no menu at all, hides every button.
            NGUITools.SetActive(IPhoneAdButton.gameObject, false);
            NGUITools.SetActive(AndroidAdButton.gameObject, false);
            NGUITools.SetActive(PlayBox10Button.gameObject, false);
        }
    }

    /// <summary>
    /// Does nothing, so the buttons keep whatever visibility the last Show gave them.
    /// </summary>
    public override void Hide()
    {
    }

    /// <summary>
    /// Passes to Application.OpenURL a URL made of a constant page address plus the shared tracking
    /// tag; the other two openers differ only in the page address.
    /// </summary>
    public static void OpenIPhoneLink()
    {
        Application.OpenURL("http://www.evratro.example/iphone/angrygranrun-free-iphone.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }

    public static void OpenAndroidLink()
    {
        Application.OpenURL("http://www.evratro.example/iphone/angrygranrun-free-android.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }

    public static void OpenBox10Link()
    {
        Application.OpenURL("http://www.evratro.example/action-adventure-games.html?utm_source=brandedgames&utm_medium=" + UTM_MEDIUM);
    }
}
