using System;
using UnityEngine;

public class MenuGetJar : IMenu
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

	public override string ToString()
	{
		return "GetJar";
	}
}
