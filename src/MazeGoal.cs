using UnityEngine;

/// <summary>
/// The goal the player must reach; it moves to another cell each time it is reached.
/// </summary>
public class MazeGoal : MonoBehaviour
{
    public static MazeGoal Instance;

    public int GoalsReached;

    private MazeCell cell;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Called with each cell the player is put on. Reaching the goal counts one more and moves it
    /// on; a goal not placed yet, or whose cell went with a rebuilt maze, is placed now. Either way
    /// it lands on a cell other than the player's.
    /// </summary>
    public void CheckIfCollected(MazeCell playerCell)
    {
        if (playerCell == cell)
        {
            GoalsReached++;
            UIManager.Instance.GoalReachedText.text = GoalsReached.ToString();
        }
        else if (cell)
        {
            return;
        }
        Maze maze = GameManager.Instance.MazeInstance;
        do
        {
            cell = maze.GetCell(maze.RandomCoordinates);
        } while (cell == playerCell);
        transform.position = cell.transform.position;
    }
}
