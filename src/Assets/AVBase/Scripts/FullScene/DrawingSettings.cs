using UnityEngine;

// Screen scale against the 640 x 960 layout the menus are made for.
public static class DrawingSettings
{
    public enum ScalingType
    {
        x,
        y
    }

    public static ScalingType ScaleType = ScalingType.x;
    public static float WidthMultiplier = 1f;
    public static float HeightMultiplier = 1f;

    public static void DetectDimensions()
    {
        WidthMultiplier = Screen.width / 640f;
        HeightMultiplier = Screen.height / 960f;
        ScaleType = WidthMultiplier <= HeightMultiplier ? ScalingType.x : ScalingType.y;
    }
}
