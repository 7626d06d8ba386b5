/*
 * Pause menu, its two buttons wired in Start. Showing it sets GameState to Pause and raises
 * IsPaused. Resume pops it, clears IsPaused and starts the manager's resume countdown; Home pops
 * two menus, clears IsPaused, kills the player with KillPlayer(true) and ends the game. Back acts
 * as Resume, and ToString names it Pause.
 */
using System;
using UnityEngine;

public class MenuPause : IMenu
{
	public ButtonEventHandler ResumeButton;

	public ButtonEventHandler HomeButton;

	private void Start()
	{
		ResumeButton.onTouchUpInside += ResumeButtonOnClick;
		HomeButton.onTouchUpInside += HomeButtonOnClick;
	}

	public override void Show()
	{
		base.Show();
		GameData.GameState = GameState.Pause;
		GameData.IsPaused = true;
	}

	private void ResumeButtonOnClick(object sender, EventArgs e)
	{
		AudioManager.PlayMenuBack();
		NMenuManager.Manager.PopMenu();
		GameData.IsPaused = false;
		NMenuManager.Manager.SetPlayResumeCountdown();
	}

	private void HomeButtonOnClick(object sender, EventArgs e)
	{
		AudioManager.PlayMenuBack();
		NMenuManager.Manager.PopMenu(false);
		NMenuManager.Manager.PopMenu();
		GameData.IsPaused = false;
		((GamePlayer)FindObjectOfType(typeof(GamePlayer))).KillPlayer(true);
		NMenuManager.Manager.EndGame();
	}

	public override void OnBackButtonPressed()
	{
		ResumeButtonOnClick(null, null);
	}

	public override string ToString()
	{
		return "Pause";
	}
}
