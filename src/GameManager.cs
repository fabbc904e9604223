using UnityEngine;

/// <summary>
/// The game's settings and difficulty; builds the maze for the chosen difficulty.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    /// <summary>
    /// Order matters: it is the order of UIManager's difficulty buttons and of MazeSizes.
    /// </summary>
    public enum Difficulties
    {
        Easy, Medium, Hard
    }

    public Difficulties Difficulty;

    public Maze MazeInstance;

    /// <summary>
    /// Seconds one move takes.
    /// </summary>
    public float PlayerSpeed = 0.25f;

    /// <summary>
    /// Dead zone of the centre of pressure on each axis.
    /// </summary>
    public float XThreshold = 0.3f;
    public float YThreshold = 0.3f;

    public Vector2Int[] MazeSizes = { new Vector2Int(5, 5), new Vector2Int(8, 8), new Vector2Int(12, 12) };

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }
        // Built in Awake so the maze exists before Player.Start picks its cell.
        MazeInstance.Generate(MazeSizes[(int)Difficulty]);
    }

    public void SetDifficulty(Difficulties difficulty)
    {
        Difficulty = difficulty;
        MazeInstance.Generate(MazeSizes[(int)difficulty]);
        // The goal's cell went with the old maze, so the player's new cell places the goal again.
        Player.Instance.SetLocation(MazeInstance.GetCell(MazeInstance.RandomCoordinates), false);
    }
}
