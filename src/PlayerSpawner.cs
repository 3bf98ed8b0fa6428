/*
 * Creates the player prefab at this object's position and rotation and returns it.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
	public GameObject playerTemplate;

	public GameObject InitPlayerSpawner() {
		return (GameObject)Instantiate(playerTemplate, transform.position, transform.rotation);
	}
}
