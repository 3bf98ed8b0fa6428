/*
 * Runs a repeating "defeat N enemies" challenge whose state lives in PlayerData. UpdateChallenge
 * enables collection once the count reaches the target, and rolls a new target after collection
 * and expiry. CollectChallenge grants 25 coins and sets expiry to the next midnight. It then
 * refreshes the UI, starts the coin spawner and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class EnemyChallenge : MonoBehaviour
{
  public Text EnemyCount;
  public GameObject Completed;
  public Button collectButton;
  public CoinSpawner coinSpawner;
  public void CollectChallenge ()
  {

    PlayerData.Challenge1Collected = 1;
    PlayerData.NumberOfCoins += 25;

    System.DateTime dt = System.DateTime.Now;
    dt = dt.Add(System.TimeSpan.FromDays(1));
    // Expiry is midnight at the start of tomorrow, e.g. collecting at 15:00 expires at the
    // following 00:00; stored as a tick string.
    PlayerData.Challenge1ExpireTicks = new System.DateTime(dt.Year, dt.Month, dt.Day).Ticks.ToString();
    UpdateChallenge();
    coinSpawner.StartSpawn();
    PlayerData.Save ();
  }

  public void UpdateChallenge ()
  {
    System.DateTime expireDateTime = new System.DateTime (long.Parse (PlayerData.Challenge1ExpireTicks));
    System.DateTime currentDateTime = System.DateTime.Now;
    // A new target is rolled only when the target was reached, the reward collected and the expiry
    // passed; a count above the target matches no branch.
    if (currentDateTime > expireDateTime && PlayerData.Challenge1CurrentCount == PlayerData.Challenge1MaxCount && PlayerData.Challenge1Collected == 1)
    {
      // Random.Range with ints excludes 11, so the target is 100 to 200 in steps of 10.
      int random = Random.Range (0, 11);
      PlayerData.Challenge1MaxCount = 100 + random * 10;
      PlayerData.Challenge1CurrentCount = 0;
      PlayerData.Challenge1Collected = 0;
      Completed.SetActive (false);
      collectButton.interactable = false;
    }
    else if (PlayerData.Challenge1CurrentCount == PlayerData.Challenge1MaxCount && PlayerData.Challenge1Collected == 0)
    {
      Completed.SetActive (false);
      collectButton.interactable = true;
    }
    else if (PlayerData.Challenge1CurrentCount == PlayerData.Challenge1MaxCount && PlayerData.Challenge1Collected == 1)
    {
      Completed.SetActive (true);
      collectButton.interactable = false;
    }
    else if (PlayerData.Challenge1CurrentCount < PlayerData.Challenge1MaxCount)
    {
      Completed.SetActive (false);
      collectButton.interactable = false;
    }
    EnemyCount.text = PlayerData.Challenge1CurrentCount.ToString () + "/" + PlayerData.Challenge1MaxCount.ToString ();
  }
}
