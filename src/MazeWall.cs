/// <summary>
/// A closed side: it blocks the player.
/// </summary>
public class MazeWall : MazeCellEdge
{
}
