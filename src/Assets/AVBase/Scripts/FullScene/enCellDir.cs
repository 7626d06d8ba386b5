/// <summary>
/// Heading of a track cell; None is the secondary heading's default.
/// </summary>
public enum enCellDir
{
    None,
    North,
    East,
    South,
    West
}
