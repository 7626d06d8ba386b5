using System;
using UnityEngine;

// A plain panel whose close button and back key pop it.
public class MenuInfoPanel : IMenu
{
    public ButtonEventHandler CloseButton;

    private void Start()
    {
        CloseButton.onTouchUpInside += CloseButtonOnClick;
    }

    private void CloseButtonOnClick(object sender, EventArgs e)
    {
        AudioManager.PlayMenuBack();
        NMenuManager.Manager.PopMenu();
    }

    public override void OnBackButtonPressed()
    {
        CloseButtonOnClick(null, null);
    }
}
