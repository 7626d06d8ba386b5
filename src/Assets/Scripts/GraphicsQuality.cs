/// <summary>
/// Graphics quality levels; only a low-end one exists.
/// </summary>
public enum GraphicsQuality
{
	LowEnd
}
