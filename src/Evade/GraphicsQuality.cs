public enum GraphicsQuality
{
	LowEnd
}
