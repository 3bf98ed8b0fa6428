/*
 * Static state shared across the game: the active gameplay manager, the container that level
 * objects are parented under and cleared from, the main menu camera, and the enemy counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Globals
{
	public static Player menuBaby;
	public static int NumEnemiesAlive;
	public static int MaxEnemies;
	public static GameplayManager gameplayManager;
	public static GameObject levelContainer;
	public static Camera MainMenuCamera;
	public static GameObject enemyPunchCollider;
	public static GameObject EnemyHealthContainer;
	public static List<AbilityID> newAbilities;
	public static bool IsHavingTantrum = false;

	public static bool CompletedChallengeNotSeen;
}
