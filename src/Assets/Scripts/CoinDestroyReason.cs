/// <summary>
/// Why a coin goes: player pickup or its tile recycled.
/// </summary>
public enum CoinDestroyReason
{
	PLAYER_PICKUP,
	RECYCLING_TILE
}
