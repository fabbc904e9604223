using UnityEngine;

/// <summary>
/// Rotate the visualization for the player's goal. The spin direction depends on whether the goal lies ahead or behind.
/// </summary>
public class RotatePlayerSphere : MonoBehaviour
{
    public float Speed;



    // Update is called once per frame
    void Update()
    {
        // No goal in the scene means no rotation at all.
        if (!MazeGoal.Instance) return;
        // Goal behind (smaller z) spins one way, goal ahead or level spins the other; Speed is in
        // degrees per second.
        if (MazeGoal.Instance.transform.position.z < transform.position.z)
            transform.Rotate(Vector3.up, Speed * Time.deltaTime);
        else 
            transform.Rotate(Vector3.up, -Speed * Time.deltaTime);


    }
}
