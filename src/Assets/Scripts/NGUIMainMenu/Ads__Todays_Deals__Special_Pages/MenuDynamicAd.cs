/*
 * Info panel for a house ad: Show puts the image of the advert given to SetAd on AdTexture's
 * material, so SetAd must come first.
 */
using UnityEngine;

public class MenuDynamicAd : MenuInfoPanel
{
    public UITexture AdTexture;

    private AVHouseAd m_Advert;

    public void SetAd(AVHouseAd advert)
    {
        m_Advert = advert;
    }

    public override void Show()
    {
        base.Show();

        AdTexture.material.mainTexture = m_Advert.image;
    }

    public override string ToString()
    {
        return "Dynamic Ad";
    }
}
