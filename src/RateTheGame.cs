/*
 * Opens the game's store page through a market link when Rate is called.
 */
using UnityEngine;

public class RateTheGame : MonoBehaviour
{
	public void Rate()
	{
		Application.OpenURL("market://details?id=com.NinjaBaby");
	}

}
