/// <summary>
/// An open side: the player moves through it to otherCell.
/// </summary>
public class MazePassage : MazeCellEdge
{
}
