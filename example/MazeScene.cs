/*
 * Load clears the engine's global state, then creates each GameObject and links its components in
 * code before the first Engine.Step, so every Awake and Start finds its fields already filled.
 * After that, each input method feeds one change and then advances frames of FrameTime seconds. A
 * change can be a held key, a centre-of-pressure lean through StaticVR, or a value set on a UI
 * control. Press and Lean hold their input for exactly one frame, then run PlayerSpeed seconds
 * more. Execute parses one typed line and routes it to one of these methods or to a control.
 */
using System;
using System.Globalization;
using I2.Loc;
using LorreNix.Parameters;
using UnityEngine;
using UnityEngine.UI;
using Virtualis.Device.Platform;
using Virtualis.Device.Platform.Internal;
using Virtualis.PatientManager;

/// <summary>
/// The host's part: builds the game's scene as the Unity scene holds it, wired as the Inspector
/// would, and plays it from typed commands at a fixed frame step.
/// </summary>
public class MazeScene
{
    /// <summary>
    /// A power of two, so the frame counts in Run come out exact: Run(0.25) divides to exactly 8
    /// frames.
    /// </summary>
    public const float FrameTime = 1 / 32f;

    /// <summary>
    /// References kept for the text front end to read back and drive; Load sets each of them once.
    /// </summary>
    public GameManager Game;
    public Player Player;
    public MazeGoal Goal;
    public RotatePlayerSphere Sphere;
    public UIManager UI;
    public Slider Slider;
    public Text SliderText;
    public Dropdown Dropdown;
    public UIEnabler Panel;

    /// <summary>
    /// Each call makes a fresh GameObject, so every component lives on its own object. The parent
    /// link only nests it, which Program relies on when it finds a button's label with
    /// GetComponentInChildren.
    /// </summary>
    static T Add<T>(string name, Component parent = null) where T : Component, new()
    {
        T component = new GameObject(name).AddComponent<T>();
        // Uses Object's bool conversion, so a null or destroyed parent leaves the object at the
        // root.
        if (parent) component.transform.parent = parent.transform;
        return component;
    }

    /// <summary>
    /// Pairs an English and a French translation in one term list, used below for parameter names
    /// and dropdown choices.
    /// </summary>
    public static TranslatedTermList Terms(string english, string french) => new TranslatedTermList
    {
        translatedTerms =
        {
            new TranslatedTerm { language = "English", translation = english },
            new TranslatedTerm { language = "French", translation = french }
        }
    };

    /// <summary>
    /// Starts afresh with no platform connected, builds the scene and runs its first frame.
    /// </summary>
    public static MazeScene Load(int? seed = null, float? sessionLength = null, string language = "English")
    {
        // Reset destroys the previous scene's objects. The old GameManager.Instance and
        // MazeGoal.Instance stay assigned but compare equal to null once destroyed, so the new
        // ones claim the slot in their Awake.
        Engine.Reset();
        // Seeded before the first Step, where GameManager.Awake generates the maze with
        // Random.Range, so the same seed gives the same maze; without a seed the generator goes on
        // from its current state.
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        QuitManager.SessionLength = sessionLength;
        LocalizationManager.CurrentLanguage = language;
        // With the platform disconnected and flexible mode off, only key presses move the player
        // until a Lean or a "platform flexible on" command.
        StaticVR.Connected = false;
        MotionVR_Manager.FlexibleModeEnabled = false;
        MazeScene scene = new MazeScene();

        scene.Game = Add<GameManager>("GameManager");
        // Must be set before the first Step, because GameManager.Awake calls Generate on this
        // field.
        scene.Game.MazeInstance = Add<Maze>("Maze");
        scene.Player = Add<Player>("Player");
        // A child of the player; Program prints this transform's z rotation as the feedback arrow.
        scene.Player.cdpFeedback = Add<Image>("CdpFeedback", scene.Player).transform;
        scene.Sphere = Add<RotatePlayerSphere>("Sphere", scene.Player);
        scene.Sphere.Speed = 90;
        scene.Goal = Add<MazeGoal>("Goal");

        UIManager ui = scene.UI = Add<UIManager>("UI");
        ui.DifficultyButtons = new Button[3];
        for (int i = 0; i < ui.DifficultyButtons.Length; i++)
        {
            // A copy per pass, so each listener keeps its own index; capturing i itself would give
            // every button the loop's final value, 3.
            int difficulty = i;
            Button button = ui.DifficultyButtons[i] = Add<Button>("Difficulty " + i, ui);
            // Program reads this graphic's colour to show which difficulty is selected.
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            // The label is the enum name, e.g. 0 gives "Easy".
            Add<Text>("Label", button).text = ((GameManager.Difficulties)i).ToString();
            button.onClick.AddListener(() => ui.SetDifficultyByButton(difficulty));
        }
        ui.GoalReachedText = Add<Text>("GoalReached", ui);
        ui.ElapsedTimeText = Add<Text>("ElapsedTime", ui);
        ui.flexibleMode = Add<Toggle>("FlexibleMode", ui);
        // Toggle raises this only when isOn actually changes, so "flexible on" twice calls
        // ToggleMotionVRSoftMode once.
        ui.flexibleMode.onValueChanged.AddListener(ui.ToggleMotionVRSoftMode);

        // These IDs are the same strings the slider and dropdown blocks below carry in
        // parameterName.
        Add<ParametersManager>("Parameters").parameters.AddRange(new[]
        {
            new Parameter
            {
                parameterID = "Sensitivity",
                parameterName = Terms("Sensitivity", "Sensibilité"),
                parameterType = Parameter.ParameterType.SLIDER,
                parameterSuffixe = Parameter.Suffixe.PERCENTAGE,
                valueSlider = new SliderParameter { MinValue = 0, MaxValue = 100, Value = 50, DiscreteSteps = true, Coefficient = 5 }
            },
            new Parameter
            {
                parameterID = "Hand",
                parameterName = Terms("Hand", "Main"),
                parameterType = Parameter.ParameterType.DROPDOWN,
                valueDropdown = new DropdownParameter { dropdownElements = { Terms("Left", "Gauche"), Terms("Right", "Droite") } }
            }
        });
        UIEnabler panel = scene.Panel = Add<UIEnabler>("Settings");
        SliderBlock sliderBlock = Add<SliderBlock>("SensitivityBlock", panel);
        sliderBlock.controlledByParameterManager = true;
        sliderBlock.parameterName = "Sensitivity";
        sliderBlock.sliderParameter = new SliderParameter();
        sliderBlock.OnValueChanged = new SliderBlock.UnityEventFloat();
        scene.Slider = sliderBlock.Slider_AttachedSlider = Add<Slider>("Slider", sliderBlock);
        scene.SliderText = sliderBlock.Text_AttachedText = Add<Text>("Value", sliderBlock);
        // The block hears the slider only through this listener, and Slider raises it only when
        // the clamped value differs from the current one.
        scene.Slider.onValueChanged.AddListener(sliderBlock.SetSliderValue);
        DropdownBlock dropdownBlock = Add<DropdownBlock>("HandBlock", panel);
        dropdownBlock.controlledByParameterManager = true;
        dropdownBlock.parameterName = "Hand";
        dropdownBlock.dropdownParameter = new DropdownParameter();
        dropdownBlock.OnValueChanged = new DropdownBlock.UnityEventInt();
        scene.Dropdown = dropdownBlock.Dropdown_AttachedDropdown = Add<Dropdown>("Dropdown", dropdownBlock);
        // Hands both controls and both texts to the panel; the "panel on|off" command changes them
        // together through Interactable.
        panel.selectables.AddRange(new Selectable[] { scene.Slider, scene.Dropdown });
        panel.texts.AddRange(new[] { scene.SliderText, Add<Text>("Label", dropdownBlock) });

        // Runs every Awake and then every Start once, so the maze exists and the scene is playable
        // when Load returns.
        Engine.Step(FrameTime);
        return scene;
    }

    public void Run(float seconds)
    {
        // Frames are rounded up: Run(0.1) gives 0.1 / 0.03125 = 3.2, so 4 frames (0.125 s); Run(0)
        // runs none.
        for (int frame = 0; frame < Math.Ceiling(seconds / FrameTime); frame++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Holds an arrow for one frame, then lets the slide finish.
    /// </summary>
    public void Press(KeyCode key)
    {
        // The key is down for exactly one Step and is released before the rest of the move plays
        // out.
        Input.SetKey(key, true);
        Engine.Step(FrameTime);
        Input.SetKey(key, false);
        Run(Game.PlayerSpeed);
    }

    /// <summary>
    /// The balance platform reports a lean for one frame, then nothing; the slide finishes.
    /// </summary>
    public void Lean(float x, float y)
    {
        // Connected is true only for this one frame, so later frames see no platform even though
        // CoP keeps its last value.
        StaticVR.Connected = true;
        StaticVR.CoP = new Vector2(x, y);
        Engine.Step(FrameTime);
        StaticVR.Connected = false;
        Run(Game.PlayerSpeed);
    }

    /// <summary>
    /// Plays one typed command; returns what is wrong with it, or null once played. A click or a
    /// drag reaches only an interactable control; a wrong command changes nothing.
    /// </summary>
    public string Execute(string line)
    {
        // Lowercased and split with empty entries dropped, so "  Cop 0.5  -1 " becomes the three
        // words cop, 0.5, -1.
        string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 0 ? words[0] : "";
        // Empty for one-word commands, which makes isNumber and isSwitch false.
        string last = words.Length > 1 ? words[words.Length - 1] : "";
        // Needs exactly two words and parses with the invariant culture, so "wait 0.5" reads the
        // same under any locale, while "wait 1 2" fails.
        bool isNumber = float.TryParse(last, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) && words.Length == 2;
        // Truncates; the difficulty and dropdown cases also require index == number, so
        // "difficulty 1.5" is rejected.
        int index = (int)number;
        bool on = last == "on";
        bool isSwitch = (on || last == "off") && words.Length == 2;
        Button[] buttons = UI.DifficultyButtons;
        switch (name)
        {
            // Movement returns at once because Press has already run its frames.
            case "up" when words.Length == 1: Press(KeyCode.UpArrow); return null;
            case "down" when words.Length == 1: Press(KeyCode.DownArrow); return null;
            case "left" when words.Length == 1: Press(KeyCode.LeftArrow); return null;
            case "right" when words.Length == 1: Press(KeyCode.RightArrow); return null;
            case "wait" when isNumber && number >= 0: Run(number); return null;
            case "cop" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                Lean(x, y);
                return null;
            // Bounds match the three buttons; a locked button ignores the click, yet the command
            // still counts as played and a frame runs.
            case "difficulty" when isNumber && index == number && index >= 0 && index < buttons.Length:
                if (buttons[index].interactable) buttons[index].onClick.Invoke();
                break;
            // "lock on" passes false to ToggleDifficultyButtons and "lock off" passes true.
            case "lock" when isSwitch: UI.ToggleDifficultyButtons(!on); break;
            case "flexible" when isSwitch:
                if (UI.flexibleMode.interactable) UI.flexibleMode.isOn = on;
                break;
            // Sets the platform's static flag directly, with no UI control involved.
            case "platform" when words.Length == 3 && words[1] == "flexible" && (on || last == "off"):
                MotionVR_Manager.FlexibleModeEnabled = on;
                break;
            case "slider" when isNumber:
                // Slider clamps the value to its own range and drops it if unchanged.
                if (Slider.interactable) Slider.value = number;
                break;
            case "dropdown" when isNumber && index == number:
                if (Dropdown.interactable) Dropdown.value = index;
                break;
            case "panel" when isSwitch: Panel.Interactable = on; break;
            // A known name whose when-guard fails, such as "up 3" or "wait -1", also lands here,
            // without a frame being run.
            default: return "unknown or malformed command: " + line.Trim();
        }
        // One frame after a UI change lets listeners and Updates show its effect before the screen
        // is printed.
        Engine.Step(FrameTime);
        return null;
    }
}
