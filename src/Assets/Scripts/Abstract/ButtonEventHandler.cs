/*
 * Raises onTouchUpInside, with itself as sender and empty args, when an OnClick message arrives,
 * as the host's `tap` sends it.
 */
using System;
using UnityEngine;

public delegate void BtnEventHandle(object sender, EventArgs e);

public class ButtonEventHandler : MonoBehaviour
{
    public event BtnEventHandle onTouchUpInside;

    private void OnClick()
    {
        if (onTouchUpInside != null)
        {
            onTouchUpInside(this, EventArgs.Empty);
        }
    }
}
