/*
 * Runs a timed free coin gift stored in PlayerData. Update arms a gift once the saved tick time
 * has passed and no gift is pending. CollectGift pays it out, starts the coin spawner, sets the
 * next gift time and schedules a device notification for that time. Each collection makes the next
 * wait longer.
 */
using UnityEngine;
using System;

public class FreeGiftManager : MonoBehaviour
{
	public CoinSpawner coinSpawner;
	AndroidUltimatePluginController androidUltimatePluginController;
	void Start()
	{
		androidUltimatePluginController = AndroidUltimatePluginController.GetInstance();
	}

	void Update()
	{
		if (DateTime.Now.Ticks > long.Parse(PlayerData.FreeGiftNextTicks) && PlayerData.FreeGiftNumCoins == 0) {
			// The int overload excludes the upper bound, so random is 0 to 5 and the gift is 25 to
			// 50 coins in steps of five; for example, 3 gives 40.
			int random = UnityEngine.Random.Range(0, 6);
			PlayerData.FreeGiftNumCoins = 25+random*5;
			PlayerData.Save();
		}
	}

	public void CollectGift()
	{
		PlayerData.NumberOfCoins += PlayerData.FreeGiftNumCoins;
		PlayerData.FreeGiftNumCoins = 0;
		coinSpawner.StartSpawn();
		GetNextFreeGiftTime();
		PlayerData.Save();

		// Milliseconds until the next gift; a 5 minute wait gives 300000.
		long totalTicks = long.Parse(PlayerData.FreeGiftNextTicks) - DateTime.Now.Ticks;
		int totalMillis = (int)(totalTicks / TimeSpan.TicksPerMillisecond);

		androidUltimatePluginController.ScheduleNotification("Ninja Baby", "Your free gift is ready!","Your free gift is ready!",totalMillis,true,false);
	}

	/// <summary>
	/// Raises the gift level and sets the next time from now. The wait is 5 minutes after the first
	/// collection and grows to 360 minutes from the tenth collection on.
	/// </summary>
	public void GetNextFreeGiftTime() {
		PlayerData.FreeGiftLevel++;

		switch (PlayerData.FreeGiftLevel) {
		case 1:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(5).Ticks.ToString();
			break;
		case 2:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(10).Ticks.ToString();
			break;
		case 3:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(20).Ticks.ToString();
			break;
		case 4:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(30).Ticks.ToString();
			break;
		case 5:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(60).Ticks.ToString();
			break;
		case 6:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(120).Ticks.ToString();
			break;
		case 7:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(180).Ticks.ToString();
			break;
		case 8:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(240).Ticks.ToString();
			break;
		case 9:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(300).Ticks.ToString();
			break;
		default:
			PlayerData.FreeGiftNextTicks = DateTime.Now.AddMinutes(360).Ticks.ToString();
			break;
		}
	}
}
