/// <summary>
/// Info panel adding only its display name to the base.
/// </summary>
public class EasterBunnyInfoPanel : MenuInfoPanel
{
    public override string ToString()
    {
        return "Easter Bunny Info";
    }
}
