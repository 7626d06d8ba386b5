/// <summary>
/// Top-level mode of the game; GameData starts in MainMenu.
/// </summary>
public enum GameState
{
	Playing,
	Pause,
	Death,
	MainMenu
}
