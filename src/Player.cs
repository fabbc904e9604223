/*
 * Moves the player cell by cell through a maze. Each frame it reads the centre of pressure from
 * StaticVR and the arrow keys, and turns each into a move to a neighbouring cell that only happens
 * through a passage. An animated move blocks further moves until it ends. Start drops the player
 * on a random cell and plays a scale-up animation, and cdpFeedback is turned to point along the
 * latest centre of pressure.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Virtualis.Device.Platform;
using Virtualis.Device.Platform.Internal;

/// <summary>
/// Player controller
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Static and updated when a move starts, so during the animation it already names the
    /// destination cell.
    /// </summary>
    public static MazeCell currentCell { get; private set; }

    public Transform cdpFeedback;
    /// <summary>
    /// The player's current facing direction.
    /// </summary>
    MazeDirection currentDirection;

    Vector2 PlayerInput = Vector2.zero;

    /// <summary>
    /// Set while MovePlayerTo runs; Move does nothing while it is true.
    /// </summary>
    bool isMooving = false;

    public static Player Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second Player removes only this component; its GameObject stays.
            Destroy(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        SetNewRandomCell();
    }

    /// <summary>
    /// Positions the player at the indicated cell.
    /// </summary>
    /// <param name="cell">The cell to relocate the player to.</param>
    public void SetLocation(MazeCell cell, bool animate = true)
    {
        currentCell = cell;
        if (animate)
        {
            StartCoroutine(MovePlayerTo(cell));

        }
        else
        {

            transform.position = cell.transform.position;

        }
        // The goal check runs when the move starts, not when the animation ends, and is skipped
        // when no MazeGoal instance exists.
        MazeGoal.Instance?.CheckIfCollected(cell);
    }
    System.Collections.IEnumerator MovePlayerTo(MazeCell newCell)
    {
        isMooving = true;
        // PlayerSpeed is used as the length of one move in seconds, so 0.25 means a quarter second
        // per cell.
        float duration = GameManager.Instance.PlayerSpeed;
        float elapsedTime = 0;
        Vector3 initialPosition = transform.position;
        while (duration > elapsedTime)
        {
            transform.position = Vector3.Lerp(initialPosition, newCell.transform.position, elapsedTime / duration);

            yield return new WaitForEndOfFrame();
            elapsedTime += Time.deltaTime;
        }
        // The loop's last fraction is below 1, so the position is snapped to the cell exactly.
        transform.position = newCell.transform.position;
        isMooving = false;
    }
    /// <summary>
    /// Moves the player one unit in the indicated direction.
    /// </summary>
    /// <param name="direction">The direction to move in.</param>
    private void Move(MazeDirection direction)
    {
        if (isMooving) return;
        MazeCellEdge edge = currentCell.GetEdge(direction);
        // Any other kind of edge leaves the player where it is.
        if (edge is MazePassage)
        {
            SetLocation(edge.otherCell, true);
        }
    }
    void MoveFromStaticVR()
    {
        if (Virtualis.Device.Platform.StaticVR.IsReady())
        {

            PlayerInput = Virtualis.Device.Platform.StaticVR.GetCoP();


            // Each axis is tested on its own. StartCoroutine runs MovePlayerTo up to its first
            // yield, so the first move sets isMooving and a second move in the same frame is
            // ignored. With both thresholds at 0.2, CoP (0.3, 0.5) moves east only.
            if (PlayerInput.x < -GameManager.Instance.XThreshold)
            {
                Move(MazeDirection.West);
            }
            else if (PlayerInput.x > GameManager.Instance.XThreshold)
            {
                Move(MazeDirection.East);
            }

            if (PlayerInput.y < -GameManager.Instance.YThreshold)
            {
                Move(MazeDirection.South);

            }
            else if (PlayerInput.y > GameManager.Instance.YThreshold)
            {
                Move(MazeDirection.North);

            }



        }
    }
    // Update is called once per frame
    void Update()
    {

        MoveFromStaticVR();

        // The angle is atan2(-x, y) in degrees around z: CoP (0, 1) gives 0° and (1, 0) gives
        // -90°. PlayerInput keeps its last value while StaticVR is not ready.
        RotateCdpFeedback();
        // Arrows are relative to currentDirection: up goes forward, right clockwise, down back and
        // left counterclockwise. The first held key in that order wins, and a held key repeats the
        // move each time the previous one ends.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Move(currentDirection);
            return;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Move(MazeDirections.GetNextClockwise(currentDirection));
            return;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Move(MazeDirections.GetOpposite(currentDirection));
            return;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Move(MazeDirections.GetNextCounterclockwise(currentDirection));
            return;
        }
    }
    void SetNewRandomCell()
    {
        SetLocation(GameManager.Instance.MazeInstance.GetCell(GameManager.Instance.MazeInstance.RandomCoordinates), false);
        StartCoroutine(PlaySpawnAnimation());

    }

    /// <summary>
    /// Plays the spawn animation of the player.
    /// </summary>
    System.Collections.IEnumerator PlaySpawnAnimation()
    {
        transform.localScale = Vector3.zero;
        float elapsedTime = 0;
        float duration = 1f;
        while (elapsedTime < duration)
        {

            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, Easing.QuinticLerpInOut(elapsedTime / duration));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();

        }
        // Set to exactly one because the loop ends on a fraction below 1.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Rotates the cop orientation 
    /// </summary>
    void RotateCdpFeedback() =>
            cdpFeedback.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(-PlayerInput.x, PlayerInput.y) * Mathf.Rad2Deg);

}
