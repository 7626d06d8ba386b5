/// <summary>
/// Info panel whose only own member is its menu name.
/// </summary>
public class MenuGetJar : MenuInfoPanel
{
    public override string ToString()
    {
        return "GetJar";
    }
}
