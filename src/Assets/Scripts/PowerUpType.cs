/// <summary>
/// Power-up kinds; declaration order gives values 0 to 8.
/// </summary>
public enum PowerUpType
{
	SlowTime,
	Sprint,
	Invincibility,
	Magnet,
	CoinMultiplier,
	TripleValue,
	DailyTaskLetter,
	MysteryBoxToken,
	CollectablesCharacter
}
