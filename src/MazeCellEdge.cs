/// <summary>
/// One side of a maze cell: a passage or a wall.
/// </summary>
public abstract class MazeCellEdge
{
    /// <summary>
    /// The cell on the other side.
    /// </summary>
    public MazeCell otherCell;
}
