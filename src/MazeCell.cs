using UnityEngine;

/// <summary>
/// One cell of the maze: its coordinates and its four sides.
/// </summary>
public class MazeCell : MonoBehaviour
{
    public Vector2Int coordinates;

    private readonly MazeCellEdge[] edges = new MazeCellEdge[MazeDirections.Count];

    public MazeCellEdge GetEdge(MazeDirection direction)
    {
        return edges[(int)direction];
    }

    public void SetEdge(MazeDirection direction, MazeCellEdge edge)
    {
        edges[(int)direction] = edge;
    }
}
