/*
 * Runs the maze game end to end through a loaded MazeScene. Each test loads a scene, sometimes
 * with a seed or a session length, then drives it by pressing keys, leaning on the balance
 * platform, running time or executing text commands, and checks the maze, the ball, the goal and
 * the UI. Player.currentCell is a static member, so each test reads it only after its own Load.
 * The helpers find an open side of a cell, hold a key for one frame, map a world position to a
 * cell, and tell whether a button is highlighted from its colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Virtualis;
using Virtualis.Device.Platform.Internal;
using Xunit;

public class GameTests
{
    // The ball faces North, so the arrows are, in MazeDirection order, Up, Right, Down and Left.
    static readonly KeyCode[] Arrows = { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow };

    /// <summary>
    /// Tries the directions from North in enum order and returns the first one whose edge is a
    /// passage. For example, with a wall to the North and a passage to the East it returns East, so
    /// the cell passed in needs at least one passage.
    /// </summary>
    static MazeDirection OpenDirection(MazeCell cell)
    {
        MazeDirection direction = MazeDirection.North;
        while (!(cell.GetEdge(direction) is MazePassage)) direction++;
        return direction;
    }

    /// <summary>
    /// Holds the key down for exactly one FrameTime step and then releases it, so the game sees one
    /// press and the key is not still down in later steps.
    /// </summary>
    static void Hold(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step(MazeScene.FrameTime);
        Input.SetKey(key, false);
    }

    /// <summary>
    /// Casting to int truncates toward zero, so a position of (2.7, 0, 3.2) maps to cell (2, 3).
    /// </summary>
    static MazeCell CellAt(Maze maze, Vector3 position) => maze.GetCell(new Vector2Int((int)position.x, (int)position.z));

    /// <summary>
    /// A button counts as highlighted only when its target graphic's colour equals the maker's blue
    /// exactly; any other colour, DarkGrey included, reads as not highlighted.
    /// </summary>
    static bool Highlighted(Button button) => button.targetGraphic.color.Equals(VirtualisColor.Blue);

    [Fact]
    public void StartBuildsAPerfectMazeAndSpawnsTheBallGrowingWithTheGoalElsewhere()
    {
        // With seed 3 at the starting difficulty, the maze is 5 by 5.
        MazeScene scene = MazeScene.Load(seed: 3);
        Maze maze = scene.Game.MazeInstance;
        Assert.Equal((5, 5), (maze.size.x, maze.size.y));

        // Breadth-first search from cell (0, 0) that follows passages only, never walls.
        HashSet<MazeCell> reached = new HashSet<MazeCell> { maze.GetCell(new Vector2Int(0, 0)) };
        Queue<MazeCell> next = new Queue<MazeCell>(reached);
        int passages = 0;
        while (next.Count > 0)
        {
            MazeCell cell = next.Dequeue();
            for (MazeDirection direction = MazeDirection.North; direction <= MazeDirection.West; direction++)
            {
                if (cell.GetEdge(direction) is MazePassage passage)
                {
                    // A passage is counted from both of its cells, so each link between two cells
                    // adds two.
                    passages++;
                    // HashSet.Add returns false for a cell already reached, so each cell is queued
                    // at most once.
                    if (reached.Add(passage.otherCell)) next.Enqueue(passage.otherCell);
                }
            }
        }
        // Every cell is reached, and by one way only: 24 links for 25 cells, each seen from both sides.
        Assert.Equal(25, reached.Count);
        Assert.Equal(2 * 24, passages);
        // The outer sides of the corner cell at (0, 4) must be walls, not passages.
        Assert.IsType<MazeWall>(maze.GetCell(new Vector2Int(0, 4)).GetEdge(MazeDirection.West));
        Assert.IsType<MazeWall>(maze.GetCell(new Vector2Int(0, 4)).GetEdge(MazeDirection.North));

        // The ball sits exactly on its cell's position, and the goal spawns on a different cell.
        Assert.Equal(Player.currentCell.transform.position, scene.Player.transform.position);
        Assert.NotEqual(Player.currentCell, CellAt(maze, scene.Goal.transform.position));
        // The ball starts almost invisible and grows over one second: after half a second its
        // scale lies between 0.3 and 0.7, and after a full second it is exactly one.
        Assert.True(scene.Player.transform.localScale.x < 0.01f);
        scene.Run(0.5f);
        Assert.InRange(scene.Player.transform.localScale.x, 0.3f, 0.7f);
        scene.Run(0.5f);
        Assert.Equal(Vector3.one, scene.Player.transform.localScale);
    }

    [Fact]
    public void ArrowsMoveOneCellRelativeToTheFacingThroughPassagesOnly()
    {
        MazeScene scene = MazeScene.Load(seed: 1);
        // Index i serves both as a MazeDirection and as an index into Arrows, which only works
        // because the ball faces North.
        for (int i = 0; i < Arrows.Length; i++)
        {
            MazeCell start = Player.currentCell;
            MazeCellEdge edge = start.GetEdge((MazeDirection)i);
            scene.Press(Arrows[i]);
            // Against a wall the ball stays on its cell; through a passage it moves to the
            // neighbour. Either way it ends exactly on its cell's position.
            Assert.Equal(edge is MazePassage ? edge.otherCell : start, Player.currentCell);
            Assert.Equal(Player.currentCell.transform.position, scene.Player.transform.position);
        }
    }

    [Fact]
    public void TheBallSlidesForPlayerSpeedAndIgnoresKeysMeanwhile()
    {
        MazeScene scene = MazeScene.Load(seed: 1);
        MazeDirection direction = OpenDirection(Player.currentCell);
        MazeCell target = Player.currentCell.GetEdge(direction).otherCell;
        // The opposite key is held while the ball is still sliding and must be ignored, so
        // currentCell stays on the target.
        Hold(Arrows[(int)direction]);
        Hold(Arrows[(int)MazeDirections.GetOpposite(direction)]);
        Assert.Equal(target, Player.currentCell);
        // currentCell switches to the target at once, while the transform still lags behind during
        // the slide.
        Assert.NotEqual(target.transform.position, scene.Player.transform.position);
        // After PlayerSpeed seconds the ball has arrived, so PlayerSpeed acts as the length of one
        // slide in seconds.
        scene.Run(scene.Game.PlayerSpeed);
        Assert.Equal(target.transform.position, scene.Player.transform.position);
    }

    [Fact]
    public void LeaningPastTheThresholdMovesTheBallAndTheArrowPointsAlongTheLean()
    {
        MazeScene scene = MazeScene.Load(seed: 2);
        MazeCell start = Player.currentCell;
        // A lean of 0.2 on both axes is too small to move the ball, but the feedback arrow already
        // turns, to -45 degrees about z for this diagonal.
        scene.Lean(0.2f, 0.2f);
        Assert.Equal(start, Player.currentCell);
        Assert.Equal(-45, scene.Player.cdpFeedback.localEulerAngles.z, 3);

        MazeDirection direction = OpenDirection(start);
        Vector2Int step = direction.ToVector2Int();
        // A lean of 0.5 along an open direction's unit step is enough to move the ball one cell
        // that way.
        scene.Lean(0.5f * step.x, 0.5f * step.y);
        Assert.Equal(start.GetEdge(direction).otherCell, Player.currentCell);
    }

    [Fact]
    public void ReachingTheGoalCountsItAndMovesItAway()
    {
        MazeScene scene = MazeScene.Load(seed: 4);
        Maze maze = scene.Game.MazeInstance;
        MazeCell goal = CellAt(maze, scene.Goal.transform.position);
        // Putting the ball straight onto the goal cell counts one goal reached and moves the goal
        // to another cell.
        scene.Player.SetLocation(goal);
        Assert.Equal("1", scene.UI.GoalReachedText.text);
        Assert.NotEqual(goal, CellAt(maze, scene.Goal.transform.position));
    }

    [Fact]
    public void TheSphereSpinsOneWayWhenTheGoalIsBehindAndTheOtherWhenAhead()
    {
        MazeScene scene = MazeScene.Load(seed: 1);
        Transform sphere = scene.Sphere.transform;
        float start = sphere.localEulerAngles.y;
        // With the goal one unit toward -z, the sphere turns 90 degrees about y in one second; %
        // 360 wraps the expected angle. With the goal one unit toward +z, it turns back to its
        // start angle.
        scene.Goal.transform.position = sphere.position + new Vector3(0, 0, -1);
        scene.Run(1);
        Assert.Equal((start + 90) % 360, sphere.localEulerAngles.y, 3);
        scene.Goal.transform.position = sphere.position + new Vector3(0, 0, 1);
        scene.Run(1);
        Assert.Equal(start, sphere.localEulerAngles.y, 3);
    }

    [Fact]
    public void DifficultyButtonsHighlightTheChoiceRebuildTheMazeAndLock()
    {
        MazeScene scene = MazeScene.Load(seed: 1);
        Button[] buttons = scene.UI.DifficultyButtons;
        MazeCell oldCell = Player.currentCell;
        // After loading, only the first button is highlighted, matching difficulty index 0.
        Assert.Equal(new[] { true, false, false }, new[] { Highlighted(buttons[0]), Highlighted(buttons[1]), Highlighted(buttons[2]) });

        // Command index 2 selects Hard, which rebuilds the maze at 12 by 12.
        scene.Execute("difficulty 2");
        Maze maze = scene.Game.MazeInstance;
        Assert.Equal(GameManager.Difficulties.Hard, scene.Game.Difficulty);
        Assert.Equal((12, 12), (maze.size.x, maze.size.y));
        // The old cell compares equal to null because the rebuild destroyed it, and Unity's ==
        // treats a destroyed object as null; Assert.Null would not catch this.
        Assert.True(oldCell == null);
        // The ball is respawned on a cell that belongs to the new maze.
        Assert.Equal(maze.GetCell(Player.currentCell.coordinates), Player.currentCell);
        Assert.Equal(Player.currentCell.transform.position, scene.Player.transform.position);
        Assert.NotEqual(Player.currentCell, CellAt(maze, scene.Goal.transform.position));
        Assert.Equal(new[] { false, false, true }, new[] { Highlighted(buttons[0]), Highlighted(buttons[1]), Highlighted(buttons[2]) });
        // The label of the selected button turns white.
        Assert.Equal(Color.white, buttons[2].GetComponentInChildren<Text>().color);

        // While locked, a difficulty command changes nothing and the buttons stop responding;
        // unlocking makes them interactable again.
        scene.Execute("lock on");
        scene.Execute("difficulty 0");
        Assert.False(buttons[0].interactable);
        Assert.Equal(GameManager.Difficulties.Hard, scene.Game.Difficulty);
        scene.Execute("lock off");
        Assert.True(buttons[0].interactable);

        // The highlight follows GameManager.Difficulty however it changes.
        scene.Game.Difficulty = GameManager.Difficulties.Medium;
        // One frame is enough for the buttons to follow a difficulty set straight on GameManager.
        Engine.Step(MazeScene.FrameTime);
        Assert.True(Highlighted(buttons[1]));
        Assert.False(Highlighted(buttons[2]));
    }

    [Fact]
    public void TheSessionClockCountsUpOrDownWhenTheSessionIsLimited()
    {
        // With no session length the clock counts up, so 125 seconds reads as 02m 05s.
        MazeScene scene = MazeScene.Load();
        scene.Run(125);
        Assert.Equal("02m 05s", scene.UI.ElapsedTimeText.text);

        // With a 90-second session the clock shows the time remaining, taken from Time.time,
        // instead of the time elapsed.
        scene = MazeScene.Load(sessionLength: 90);
        scene.Run(25);
        Assert.Equal("01m 04s", scene.UI.ElapsedTimeText.text);
    }

    [Fact]
    public void TheFlexibleToggleSetsThePlatformModeAndFollowsIt()
    {
        MazeScene scene = MazeScene.Load();
        // The toggle writes the motion platform's flexible mode.
        scene.Execute("flexible on");
        Assert.True(MotionVR_Manager.FlexibleModeEnabled);

        // When the platform side turns flexible mode off, the toggle follows and switches off too.
        scene.Execute("platform flexible off");
        Assert.False(scene.UI.flexibleMode.isOn);
        Assert.False(MotionVR_Manager.FlexibleModeEnabled);
    }
}
