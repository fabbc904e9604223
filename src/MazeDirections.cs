using UnityEngine;

/// <summary>
/// Turns and steps of the maze directions.
/// </summary>
public static class MazeDirections
{
    public const int Count = 4;

    /// <summary>
    /// The step to the neighbouring cell in each direction; the second axis is the world's z.
    /// </summary>
    private static readonly Vector2Int[] vectors =
    {
        new Vector2Int(0, 1), new Vector2Int(1, 0), new Vector2Int(0, -1), new Vector2Int(-1, 0)
    };

    public static MazeDirection GetOpposite(MazeDirection direction)
    {
        return (MazeDirection)(((int)direction + 2) % Count);
    }

    public static MazeDirection GetNextClockwise(MazeDirection direction)
    {
        return (MazeDirection)(((int)direction + 1) % Count);
    }

    public static MazeDirection GetNextCounterclockwise(MazeDirection direction)
    {
        return (MazeDirection)(((int)direction + Count - 1) % Count);
    }

    public static Vector2Int ToVector2Int(this MazeDirection direction)
    {
        return vectors[(int)direction];
    }
}
