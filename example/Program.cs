/*
 * Main reads option pairs, loads one MazeScene, then feeds each non-blank input line to Execute.
 * It prints either the error text Execute returns or a fresh Screen drawing. Screen only reads
 * state (maze edges, goal position, UI texts, button colours and transforms) and never advances
 * the engine.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the game's scene and plays it from commands typed one a line, printing the
/// screen as text after each.
/// </summary>
public static class Program
{
    const string Usage = "usage: Example [--seed N] [--session SECONDS] [--language NAME]";
    const string Commands = "commands: up, down, left, right, cop X Y, difficulty 0|1|2, lock on|off, flexible on|off,"
        + " platform flexible on|off, slider V, dropdown N, panel on|off, wait S";

    public static int Main(string[] args)
    {
        int? seed = null;
        float? session = null;
        string language = "English";
        // Options are read in flag/value pairs. A flag with no value gives null, which fails to
        // parse and prints the usage with exit code 2, as does any unknown flag. A repeated flag
        // keeps its last value.
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            if (args[i] == "--seed" && int.TryParse(value, out int parsedSeed)) seed = parsedSeed;
            else if (args[i] == "--session" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float length)) session = length;
            else if (args[i] == "--language" && value != null) language = value;
            else
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
        }

        MazeScene scene = MazeScene.Load(seed, session, language);
        Console.WriteLine(Commands);
        Console.WriteLine(Screen(scene));
        string line;
        // ReadLine returns null at the end of input, which ends the session with exit code 0.
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines print nothing. The screen is drawn only when Execute returned null,
            // meaning the command was played.
            if (line.Trim().Length > 0) Console.WriteLine(scene.Execute(line) ?? Screen(scene));
        }
        return 0;
    }

    /// <summary>
    /// The maze seen from above, north up (@ the ball, G the goal), then the UI.
    /// </summary>
    static string Screen(MazeScene scene)
    {
        StringBuilder screen = new StringBuilder();
        Maze maze = scene.Game.MazeInstance;
        Vector3 goal = scene.Goal.transform.position;
        // Rows run from y = size.y - 1 down to 0, so north (+z) is at the top.
        for (int y = maze.size.y - 1; y >= 0; y--)
        {
            // Each maze row gives two text lines: one of north sides and one of cells with their
            // east sides. The leading "|" stands for the west border, and the last line for the
            // south border, so a 5 by 5 maze prints 11 lines.
            StringBuilder walls = new StringBuilder("+");
            StringBuilder cells = new StringBuilder("|");
            for (int x = 0; x < maze.size.x; x++)
            {
                MazeCell cell = maze.GetCell(new Vector2Int(x, y));
                walls.Append(cell.GetEdge(MazeDirection.North) is MazeWall ? "--+" : "  +");
                // Cells sit at world position (x, 0, y), so the goal's x and z are compared
                // against the cell's integer coordinates.
                cells.Append(cell == Player.currentCell ? " @" : x == goal.x && y == goal.z ? " G" : "  ");
                cells.Append(cell.GetEdge(MazeDirection.East) is MazeWall ? "|" : " ");
            }
            screen.AppendLine(walls.ToString()).AppendLine(cells.ToString());
        }
        screen.AppendLine("+" + string.Concat(Enumerable.Repeat("--+", maze.size.x)));

        screen.AppendLine("Goals reached: " + scene.UI.GoalReachedText.text + "   Session: " + scene.UI.ElapsedTimeText.text);
        screen.Append("Difficulty:");
        for (int i = 0; i < scene.UI.DifficultyButtons.Length; i++)
        {
            Button button = scene.UI.DifficultyButtons[i];
            string label = i + " " + button.GetComponentInChildren<Text>().text + (button.interactable ? "" : " (locked)");
            // The selected difficulty is recognised by its graphic being VirtualisColor.Blue and
            // is shown in brackets.
            screen.Append(button.targetGraphic.color.Equals(Virtualis.VirtualisColor.Blue) ? " [" + label + "]" : "  " + label + " ");
        }
        screen.AppendLine();
        screen.AppendLine("Flexible mode: " + (scene.UI.flexibleMode.isOn ? "on" : "off"));
        screen.AppendLine("Feedback arrow: " + (int)Math.Round(scene.Player.cdpFeedback.localEulerAngles.z) + " deg   Sphere: "
            + (int)Math.Round(scene.Sphere.transform.localEulerAngles.y) + " deg");
        screen.Append("Settings" + (scene.Panel.Interactable ? "" : " (greyed out)") + ": Sensitivity " + scene.SliderText.text
            + " (slider " + scene.Slider.value + ")   Hand " + scene.Dropdown.options[scene.Dropdown.value].text);
        return screen.ToString();
    }
}
