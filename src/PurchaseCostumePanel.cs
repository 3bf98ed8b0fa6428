/*
 * Opens a panel titled with a costume piece and enables the loot button only when the player has
 * at least 100 coins; otherwise it shows how many are missing, so 70 coins reads "30 to go".
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCostumePanel : MonoBehaviour
{
	public Text titleText;
	public Button lootButton;
	public Text lootText;
	private string Costume;
	private CostumePiece costumePiece;
	public CostumeSelectionMenu costumeMenu;

	public void Show(string CostumeName, string PieceName, CostumePiece piece)
	{
		Costume = CostumeName;
		costumePiece = piece;
		titleText.text = CostumeName + " " + PieceName;

		if (PlayerData.NumberOfCoins >= 100)
        {
			lootButton.interactable = true;
			lootText.text = "Loot Toy Chest";
        }
        else
        {
			lootButton.interactable = false;
			lootText.text = (100-PlayerData.NumberOfCoins).ToString() + " to go";
        }

		this.gameObject.SetActive(true);
	}
		
	/// <summary>
	/// Only refreshes the costume menu and closes the panel; no coins are spent here.
	/// </summary>
	public void BuyCostumePiece()
	{
		costumeMenu.UpdateSelections();
		this.gameObject.SetActive(false);
	}
}
