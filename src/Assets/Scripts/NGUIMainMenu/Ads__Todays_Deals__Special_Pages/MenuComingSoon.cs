/// <summary>
/// MenuInfoPanel that reports itself as "Coming Soon" through ToString.
/// </summary>
public class MenuComingSoon : MenuInfoPanel
{
    public override string ToString()
    {
        return "Coming Soon";
    }
}
