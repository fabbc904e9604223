using UnityEngine;



/// <summary>
/// Empty behaviour; it holds no state and adds no logic to the scene.
/// </summary>
public class MazeManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
