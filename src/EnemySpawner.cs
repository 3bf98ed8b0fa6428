/*
 * Spawns enemies at random points inside this object's box collider, either a requested type or a
 * weighted random choice. InitSpawner must run first: it loads the six enemy prefabs, sums their
 * spawn chances and stores the player passed to every spawned enemy. Spawned enemies are parented
 * under the shared level container.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
	List<GameObject> enemyTemplates;
	BoxCollider spawnArea;
	GameObject player;

	/// <summary>
	/// Sum of every template's SpawnChance, used as the upper bound of the weighted roll.
	/// </summary>
	float totalChance;
	public void InitSpawner(GameObject player)
	{
		enemyTemplates = new List<GameObject>();
		enemyTemplates.Add((GameObject)Resources.Load("Characters/Teddybear"));
		enemyTemplates.Add((GameObject)Resources.Load("Characters/Unicorn"));
		enemyTemplates.Add((GameObject)Resources.Load("Characters/Clown"));
		enemyTemplates.Add((GameObject)Resources.Load("Characters/TeddybearBoss"));
		enemyTemplates.Add((GameObject)Resources.Load("Characters/UnicornBoss"));
		enemyTemplates.Add((GameObject)Resources.Load("Characters/ClownBoss"));

		foreach (GameObject obj in enemyTemplates) {
			totalChance += obj.GetComponent<Enemy>().SpawnChance;
		}

		this.player = player;
		spawnArea = GetComponent<BoxCollider>();
	}

	public void SpawnEnemy(EnemyType enemy) {
		GameObject desiredEnemyTemplate = null;
		// The loop has no break, so if several templates share a type the last one in the list
		// wins. A type with no template spawns nothing.
		foreach (GameObject template in enemyTemplates) {
			if (template.GetComponent<Enemy>().type == enemy) {
				desiredEnemyTemplate = template;
			}
		}

		if (desiredEnemyTemplate != null) {
			GameObject spawnedEnemy = Instantiate(desiredEnemyTemplate);
			spawnedEnemy.transform.SetParent(Globals.levelContainer.transform);
			spawnedEnemy.GetComponent<Enemy>().InitEnemy(player);

			Vector3 spawnLocation;
			spawnLocation = new Vector3();
			// A random offset within the collider's half-extents on x and z. Its y stays zero, so
			// enemies appear at the spawn object's height.
			spawnLocation.x = Random.Range(-spawnArea.bounds.extents.x, spawnArea.bounds.extents.x);
			spawnLocation.z = Random.Range(-spawnArea.bounds.extents.z, spawnArea.bounds.extents.z);

			spawnedEnemy.transform.position = spawnArea.gameObject.transform.position + spawnLocation;
		}
	}

	public void SpawnRandomEnemy() {

		// Weighted pick, for example with chances 5 and 1: totalChance is 6, and a roll of 5.5
		// misses the first band (0 to 5) and lands in the second (5 to 6).
		float randomSpawn = Random.Range(0.0f, totalChance);
		float currentChance = 0;
		GameObject chosenEnemy = null;
		for (int i = 0; i < enemyTemplates.Count; ++i) {
			if (randomSpawn >= currentChance && randomSpawn <= enemyTemplates[i].GetComponent<Enemy>().SpawnChance + currentChance) {
				chosenEnemy = enemyTemplates[i];
				break;
			}
			currentChance += enemyTemplates[i].GetComponent<Enemy>().SpawnChance;
		}

		if (chosenEnemy != null) {
			GameObject enemy = Instantiate(chosenEnemy);
			enemy.transform.SetParent(Globals.levelContainer.transform);
			enemy.GetComponent<Enemy>().InitEnemy(player);

			Vector3 spawnLocation;
			spawnLocation = new Vector3();
			spawnLocation.x = Random.Range(-spawnArea.bounds.extents.x, spawnArea.bounds.extents.x);
			spawnLocation.z = Random.Range(-spawnArea.bounds.extents.z, spawnArea.bounds.extents.z);

			enemy.transform.position = spawnArea.gameObject.transform.position + spawnLocation;
		}
	}
}
