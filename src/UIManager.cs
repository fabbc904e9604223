/*
 * Drives the HUD. Each frame it shows the session time, highlights the difficulty button matching
 * GameManager.Instance.Difficulty, and keeps the flexible-mode toggle in line with
 * MotionVR_Manager.FlexibleModeEnabled. Button handlers change the difficulty and the flexible
 * mode.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Virtualis.Device.Platform;
using Virtualis.Device.Platform.Internal;

/// <summary>
/// UI control functions
/// </summary>
public class UIManager : MonoBehaviour
{

    public static UIManager Instance;

    public Button[] DifficultyButtons;
    public Text GoalReachedText;

    public Text ElapsedTimeText;
    float time =0;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second UIManager removes only this component.
            Destroy(this);
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        GoalReachedText.text = "0";
        ElapsedTimeText.text = "00m 00s";

    }

    // Update is called once per frame
    void Update()
    {

        SetTimeDisplay();
        RefreshDifficultyButton();

        // Following the flag every frame lets changes made elsewhere show on the toggle.
        if (!flexibleMode.isOn && MotionVR_Manager.FlexibleModeEnabled)
            flexibleMode.isOn = true;

        if (flexibleMode.isOn && !MotionVR_Manager.FlexibleModeEnabled)
            flexibleMode.isOn= false;
    }



    /// <summary>
    /// The button index is cast to GameManager.Difficulties, so DifficultyButtons must be ordered
    /// like that enum.
    /// </summary>
    public void SetDifficultyByButton(int difficultyIndex)
    {
        ClearAllDifficultyButtons();
        DifficultyButtons[difficultyIndex].targetGraphic.color = Virtualis.VirtualisColor.Blue;
        GameManager.Instance.SetDifficulty((GameManager.Difficulties)difficultyIndex);
    }

    /// <summary>
    /// Refreshes the difficulty buttons colors according to the current value of the global variable GameManager.Instance.Difficulty.
    /// Should be called every frame.
    /// </summary>
    public void RefreshDifficultyButton()
    {

        // All buttons are reset to white with dark grey text before the current one is painted
        // blue with white text.
        ClearAllDifficultyButtons();
        if (DifficultyButtons[(int)GameManager.Instance.Difficulty].targetGraphic)
        {
            DifficultyButtons[(int)GameManager.Instance.Difficulty].targetGraphic.color = Virtualis.VirtualisColor.Blue;
            DifficultyButtons[(int)GameManager.Instance.Difficulty].GetComponentInChildren<Text>().color = Color.white;
        }


    }

    /// <summary>
    /// Set the color of the difficulty buttons to their initial/default state.
    /// </summary>
    private void ClearAllDifficultyButtons()
    {
        foreach (var button in DifficultyButtons)
        {
            button.targetGraphic.color = Color.white;
            button.GetComponentInChildren<Text>().color = Virtualis.VirtualisColor.DarkGrey;

        }
    }

    public void ToggleDifficultyButtons(bool enable)
    {
        foreach (var button in DifficultyButtons)
        {
            button.interactable = enable;
        }
    }

    public void SetTimeDisplay()
    {
        // Counts down the remaining time when the session is limited, and otherwise shows the
        // elapsed time.
        time = Virtualis.PatientManager.QuitManager.LimitedSessionDuration ? Virtualis.PatientManager.QuitManager.RemainingTime : Virtualis.PatientManager.QuitManager.ElapsedTime;

        // Example: 125 seconds gives "02m 05s".
        ElapsedTimeText.text = TimeSpan.FromSeconds(time).ToString(@"mm\m\ ss\s");
    }

    public Toggle flexibleMode;
    public void ToggleMotionVRSoftMode(bool enabled)
    {
        // The toggle itself follows this flag in Update.
        MotionVR_Manager.FlexibleModeEnabled = enabled;
    }
}
