using UnityEngine;

/// <summary>
/// The main menu: Begin shows it with its challenges and wardrobe brought up to date; Play fades
/// through the transition into a round.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public EnemyChallenge enemyChallenge;
	public SpecificEnemyChallenge specificEnemyChallenge;
	public CostumeSelectionMenu costumeMenu;
	public Transition transition;

	public void Begin()
	{
		gameObject.SetActive(true);
		enemyChallenge.UpdateChallenge();
		specificEnemyChallenge.UpdateChallenge();
		costumeMenu.UpdateSelections();
	}

	/// <summary>
	/// The menu is hidden at full opacity, before the round starts, since the back key quits the
	/// game while the menu is active.
	/// </summary>
	public void Play()
	{
		transition.StartTransition(() =>
		{
			gameObject.SetActive(false);
			Globals.gameplayManager.StartLevel();
		});
	}
}
