/// <summary>
/// MenuInfoPanel identified by ToString as "Free Gems Info".
/// </summary>
public class MenuFreeGemsInfoPanel : MenuInfoPanel
{
    public override string ToString()
    {
        return "Free Gems Info";
    }
}
