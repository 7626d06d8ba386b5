/// <summary>
/// A MenuInfoPanel whose ToString names it "Barbarian Info".
/// </summary>
public class BarbarianInfoPanel : MenuInfoPanel
{
    public override string ToString()
    {
        return "Barbarian Info";
    }
}
