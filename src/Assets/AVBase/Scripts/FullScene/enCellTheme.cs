/// <summary>
/// Scenery theme of a cell; GameData.CurrentTheme holds one too.
/// </summary>
public enum enCellTheme
{
    NewYork,
    Rome,
    Hollywood,
    IndiaPack
}
