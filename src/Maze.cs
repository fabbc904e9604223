using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of cells carved into a perfect maze: every cell can be reached, by one way only.
/// </summary>
public class Maze : MonoBehaviour
{
    /// <summary>
    /// Cells along x, and along the world's z.
    /// </summary>
    public Vector2Int size;

    private MazeCell[,] cells = new MazeCell[0, 0];

    public Vector2Int RandomCoordinates
    {
        get { return new Vector2Int(Random.Range(0, size.x), Random.Range(0, size.y)); }
    }

    public MazeCell GetCell(Vector2Int coordinates)
    {
        return cells[coordinates.x, coordinates.y];
    }

    private bool ContainsCoordinates(Vector2Int coordinates)
    {
        return coordinates.x >= 0 && coordinates.x < size.x && coordinates.y >= 0 && coordinates.y < size.y;
    }

    /// <summary>
    /// Replaces the cells with a new maze of the given size, carved by a randomized depth-first
    /// search; every side left uncarved, the border included, is a wall.
    /// </summary>
    public void Generate(Vector2Int newSize)
    {
        foreach (MazeCell cell in cells)
        {
            Destroy(cell.gameObject);
        }
        size = newSize;
        cells = new MazeCell[size.x, size.y];
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                MazeCell cell = new GameObject("Maze Cell " + x + ", " + y).AddComponent<MazeCell>();
                cell.coordinates = new Vector2Int(x, y);
                cell.transform.parent = transform;
                cell.transform.position = new Vector3(x, 0, y);
                cells[x, y] = cell;
            }
        }

        List<MazeCell> path = new List<MazeCell> { GetCell(RandomCoordinates) };
        HashSet<MazeCell> visited = new HashSet<MazeCell>(path);
        while (path.Count > 0)
        {
            MazeCell current = path[path.Count - 1];
            List<MazeDirection> unvisited = new List<MazeDirection>();
            for (int i = 0; i < MazeDirections.Count; i++)
            {
                Vector2Int next = current.coordinates + ((MazeDirection)i).ToVector2Int();
                if (ContainsCoordinates(next) && !visited.Contains(GetCell(next)))
                {
                    unvisited.Add((MazeDirection)i);
                }
            }
            if (unvisited.Count == 0)
            {
                path.RemoveAt(path.Count - 1);
                continue;
            }
            MazeDirection direction = unvisited[Random.Range(0, unvisited.Count)];
            MazeCell neighbour = GetCell(current.coordinates + direction.ToVector2Int());
            current.SetEdge(direction, new MazePassage { otherCell = neighbour });
            neighbour.SetEdge(MazeDirections.GetOpposite(direction), new MazePassage { otherCell = current });
            visited.Add(neighbour);
            path.Add(neighbour);
        }

        foreach (MazeCell cell in cells)
        {
            for (int i = 0; i < MazeDirections.Count; i++)
            {
                if (cell.GetEdge((MazeDirection)i) == null)
                {
                    cell.SetEdge((MazeDirection)i, new MazeWall());
                }
            }
        }
    }
}
