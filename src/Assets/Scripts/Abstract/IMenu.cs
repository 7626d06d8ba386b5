/*
 * Base for menu screens: Show and Hide switch Panel on and off, and IsPanelShowing reads Panel's
 * own active flag, ignoring its parents. OnBackButtonPressed does nothing unless a menu overrides
 * it.
 */
using UnityEngine;

public class IMenu : MonoBehaviour
{
    protected const float TWEEN_POSITION_TIME = 0.4f;

    protected const float TWEEN_SCALE_TIME = 0.2f;

    public GameObject Panel;

    public bool RequiresShadowBackground;

    public bool RequiresCoinsShown;

    public bool RequiresCoinsGemsShown;

    public bool RequiresMissionPanel;

    public float CurrentCoinsOffset;

    public float AmazonCurrentCoinsOffset;

    public virtual void Show()
    {
        Panel.SetActive(true);
    }

    public virtual void Hide()
    {
        Panel.SetActive(false);
    }

    public virtual void OnBackButtonPressed()
    {
    }

    public bool IsPanelShowing()
    {
        return Panel.activeSelf;
    }
}
