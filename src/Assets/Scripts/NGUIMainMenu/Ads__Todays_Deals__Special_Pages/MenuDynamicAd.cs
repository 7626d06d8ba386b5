using System;
using UnityEngine;

public class MenuDynamicAd : IMenu
{
    public ButtonEventHandler CloseAdButton;
    public UITexture AdTexture;

    private AVHouseAd m_Advert;

    private void Start()
    {
        CloseAdButton.onTouchUpInside += CloseButtonOnClick;
    }

    public void SetAd(AVHouseAd advert)
    {
        m_Advert = advert;
    }

    public override void Show()
    {
        base.Show();

        AdTexture.material.mainTexture = m_Advert.image;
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

    public override string ToString()
    {
        return "Dynamic Ad";
    }
}
