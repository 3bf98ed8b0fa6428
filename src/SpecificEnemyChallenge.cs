/*
 * Runs a repeating enemy-count challenge panel that is locked below level 10 and whose state is
 * kept in PlayerData. UpdateChallenge chooses one of four display states from the current count,
 * the target and the collected flag, and rolls a new target once the expiry time has passed after
 * a collected completion. CollectChallenge grants 25 coins, sets the expiry, refreshes the panel
 * through UpdateChallenge and then saves.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SpecificEnemyChallenge : MonoBehaviour {

	public Text EnemyCount;
	public Text EnemyType;
	public GameObject Completed;
	public Button collectButton;
	public GameObject Locked;
	public CoinSpawner coinSpawner;

	public void CollectChallenge () {
		PlayerData.Challenge2Collected = 1;
		PlayerData.NumberOfCoins+=25;
		DateTime now = DateTime.Now;
		now = now.Add(TimeSpan.FromDays(1));
		// Expiry is midnight at the start of tomorrow in local time, so collecting at 15:00 on the
		// 3rd expires at 00:00 on the 4th.
		PlayerData.Challenge2ExpireTicks = new DateTime (now.Year, now.Month, now.Day).Ticks.ToString ();
		UpdateChallenge ();
		coinSpawner.StartSpawn ();
		PlayerData.Save ();
	}

	public void UpdateChallenge(){
		if (PlayerData.Level < 10) {
			Locked.SetActive (true);
			return;
		} else {
			Locked.SetActive (false);
		}
		// Int64.Parse throws if the stored value is not an integer string.
		DateTime expiretime = new DateTime (Int64.Parse (PlayerData.Challenge2ExpireTicks));
		DateTime now = DateTime.Now;
		if (now > expiretime && PlayerData.Challenge2CurrentCount == PlayerData.Challenge2MaxCount && PlayerData.Challenge2Collected == 1) {
			// Integer Range excludes its maximum, so the new target is 25 to 50 in steps of 5 and
			// the enemy type is 0 to 2.
			int maxEnemy = UnityEngine.Random.Range (0, 6);
			PlayerData.Challenge2MaxCount = 25 + maxEnemy*5;
			PlayerData.Challenge2CurrentCount = 0;
			PlayerData.Challenge2Collected = 0;
			PlayerData.Challenge2EnemyType = UnityEngine.Random.Range (0, 3);
			Completed.SetActive (false);
			collectButton.interactable = false;
		} else if (PlayerData.Challenge2CurrentCount == PlayerData.Challenge2MaxCount && PlayerData.Challenge2Collected == 0) {
			Completed.SetActive (false);
			collectButton.interactable = true;
		} else if (PlayerData.Challenge2CurrentCount == PlayerData.Challenge2MaxCount && PlayerData.Challenge2Collected == 1) {
			Completed.SetActive (true);
			collectButton.interactable = false;
		} else if(PlayerData.Challenge2CurrentCount < PlayerData.Challenge2MaxCount)
		{
			Completed.SetActive (false);
			collectButton.interactable = false;
		}

		EnemyCount.text = PlayerData.Challenge2CurrentCount.ToString() + "/" + PlayerData.Challenge2MaxCount.ToString() ;
		// The enum name with an S appended serves as a plural label.
		EnemyType.text = ((EnemyType)PlayerData.Challenge2EnemyType).ToString() + "S";
	}

}
