using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Has no behaviour.
/// </summary>
public class PlayerActions : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
