/*
 * Grants a random costume piece from the toy chest for 100 coins and saves the player data. A
 * separate method returns from the loot screen to the main menu and refreshes the costume
 * selections.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms.GameCenter;

public class LootDialog : MonoBehaviour
{
	public Text costumeText;
	public GameObject MainMenu;
	public GameObject LootMenu;
	public GameObject ToyChestRoom;
	public GameObject Menu3DElements;
	public CostumeSelectionMenu costumeMenu;

	public void GetRandomCostume()
	{
		int	index = UnityEngine.Random.Range(0, CostumeList.Costumes.Length);
		// Integer Random.Range excludes its upper bound, so the piece is 0 to 4.
		int	piece = UnityEngine.Random.Range(0, 5);
		PlayerData.SetCostumePiece(CostumeList.Costumes[index], (CostumePiece)piece, true, false);

		costumeText.text = CostumeList.Costumes[index] + " " + ((CostumePiece)piece).ToString() + "!";
		PlayerData.NumberOfCoins -= 100;
		PlayerData.Save();

	}

	public void GoBackToMainMenu()
	{
		LootMenu.SetActive(false);
		ToyChestRoom.SetActive(false);

		MainMenu.SetActive(true);
		Menu3DElements.SetActive(true);

		costumeMenu.UpdateSelections();
	}
}
