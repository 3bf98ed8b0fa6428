/*
 * Holds the static costume name list, which stays null until Init is called.
 */
using UnityEngine;

public class CostumeList
{
	public static string[] Costumes;

	public static void Init()
	{
		Costumes = new string[] {"Cowboy", "Ninja", "Fireman", "Knight","Astronaut","Soldier","Clown","Santa"};
	}
}
