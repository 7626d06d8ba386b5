/*
 * A track cell: its position, heading, type and theme, the model, coins, decorations, powerups and
 * cables placed on it, a death reason and sound, and links to up to four neighbours. IsCorner asks
 * GetNeighbour for the first linked neighbour, in N, E, S, W order, that is not in the cell's own
 * heading, and calls the cell a corner when that neighbour heads another way.
 */
using System.Collections.Generic;
using UnityEngine;

public class stCell
{
    public Vector3 CellPosition;
    public enCellDir CellDirection;
    public enCellDir CellDirectionSecondary = enCellDir.None;
    public enCellType CellType;
    public enCellTheme CellTheme;

    public GameObject CellModel;
    public Renderer CellModelRenderer;
    public CarSceneryObjectManager CarManager;
    public CellCollisionArea[] ContainedCollisionAreas;

    public List<Coin> m_Coins = new List<Coin>();
    public List<GameObject> m_deco = new List<GameObject>();
    public List<PowerUpObject> m_Powerups = new List<PowerUpObject>();
    public List<TileCableManager> m_Cables = new List<TileCableManager>();
    public PowerUpObject PowerUp;

    public bool Visited;
    public bool ForcedCellType;
    public bool RezUsedOnCell;
    public string DeathReason = "UnknownCause";
    public AudioClip DeathSoundEffect;

    public stCell NeighbourN;
    public stCell NeighbourE;
    public stCell NeighbourS;
    public stCell NeighbourW;

    public stCell(Vector3 position, enCellDir direction, enCellType type)
    {
        CellPosition = position;
        CellDirection = direction;
        CellType = type;
    }

    // The cell this one joins on to: the neighbour that is not ahead of it.
    public stCell GetNeighbour()
    {
        // Example: a cell heading East with NeighbourE and NeighbourW set skips E and returns W;
        // with only NeighbourE set it returns null.
        if (NeighbourN != null && CellDirection != enCellDir.North) return NeighbourN;
        if (NeighbourE != null && CellDirection != enCellDir.East) return NeighbourE;
        if (NeighbourS != null && CellDirection != enCellDir.South) return NeighbourS;
        if (NeighbourW != null && CellDirection != enCellDir.West) return NeighbourW;
        return null;
    }

    public bool IsCorner()
    {
        stCell previous = GetNeighbour();
        return previous != null && previous.CellDirection != CellDirection;
    }
}
