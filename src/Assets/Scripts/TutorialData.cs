/// <summary>
/// Six read-only distance thresholds, rising from 75 to 1000, one per tutorial step named in its
/// field.
/// </summary>
public static class TutorialData
{
    public static readonly int DISTANCE_BASH_PUNKS = 75;

    public static readonly int DISTANCE_JUMPING = 175;

    public static readonly int DISTANCE_SLIDING = 350;

    public static readonly int DISTANCE_TURNING = 550;
    public static readonly int DISTANCE_TILTING = 725;

    public static readonly int DISTANCE_SCORE_MULTIPLIER = 1000;
}
