/// <summary>
/// Kinds of track cell: runs, jumps, ducks, ledges and corners.
/// </summary>
public enum enCellType
{
    Run,
    ChavBash,
    JumpGap,
    JumpObstacle,
    DuckJump,
    DuckObstacle,
    NonJump,
    LedgeLeft,
    LedgeRight,
    Corner,
    CornerLeft,
    CornerRight
}
