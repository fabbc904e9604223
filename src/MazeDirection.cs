/// <summary>
/// The four directions of the maze, in clockwise order; North is +z in the world, East +x.
/// </summary>
public enum MazeDirection
{
    North, East, South, West
}
