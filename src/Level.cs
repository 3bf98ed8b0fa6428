/*
 * Spawns the player at its player spawner, gives that player to each enemy spawner, and returns it
 * to the caller.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public GameObject playerSpawner;
	public EnemySpawner[] enemySpawners;

	public GameObject InitLevel() {
		GameObject player = playerSpawner.GetComponent<PlayerSpawner>().InitPlayerSpawner();

		foreach (EnemySpawner spawner in enemySpawners) {
			spawner.InitSpawner(player);
		}
		return player;
	}
}
