using UnityEngine;

/// <summary>
/// Empty component with no input handling yet.
/// </summary>
public class Gamepad : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }
}
