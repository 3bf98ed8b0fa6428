using UnityEngine;

/// <summary>
/// One round: spawns enemies while the baby lives, keeps the score, the coins and the tantrum
/// meter, and settles the round when the baby dies.
/// </summary>
public class Game
{
	public GameMenu gameMenu;

	private Player player;
	private EnemySpawner[] spawners;
	private AudioClip spawnSound;

	private int score;
	private int coins;
	private int startLevel;
	private int tantrumKills;

	private bool IsRunning;
	private float spawnTimeLeft;

	// One enemy every two seconds, while fewer than Globals.MaxEnemies are alive.
	private const float SpawnInterval = 2f;
	// Ten kills outside a tantrum fill the meter.
	private const int KillsPerTantrum = 10;

	public void Init(Player player, EnemySpawner[] spawners, AudioClip spawnSound)
	{
		this.player = player;
		this.spawners = spawners;
		this.spawnSound = spawnSound;
		score = 0;
		coins = 0;
		tantrumKills = 0;
		// Abilities gained from here on are reported as new at the end of the round.
		startLevel = LevelSystem.GetLevel();
		gameMenu.ReportScore(score);
		gameMenu.ReportCoinsCollected(coins);
		gameMenu.ReportTantrum(0);
	}

	public void Start()
	{
		IsRunning = true;
		spawnTimeLeft = 0;
	}

	public void Update()
	{
		if (!IsRunning)
		{
			return;
		}
		spawnTimeLeft -= Time.deltaTime;
		if (spawnTimeLeft <= 0 && Globals.NumEnemiesAlive < Globals.MaxEnemies)
		{
			spawnTimeLeft = SpawnInterval;
			spawners[Random.Range(0, spawners.Length)].SpawnRandomEnemy();
			AudioSource.PlayClipAtPoint(spawnSound, Vector3.zero);
		}
	}

	public void ReportEnemyKilled()
	{
		score++;
		gameMenu.ReportScore(score);
		if (!Globals.IsHavingTantrum && tantrumKills < KillsPerTantrum)
		{
			tantrumKills++;
			gameMenu.ReportTantrum((float)tantrumKills / KillsPerTantrum);
		}
	}

	public void StartTantrum()
	{
		player.StartTantrum();
		tantrumKills = 0;
		gameMenu.ReportTantrum(1);
	}

	public void ReportTantrumPercentage(float percent)
	{
		gameMenu.ReportTantrum(percent);
	}

	public void ReportTantrumOver()
	{
		gameMenu.ReportTantrum(0);
	}

	public void ReportCoinCollected()
	{
		coins++;
		gameMenu.ReportCoinsCollected(coins);
	}

	public void ReportAbilityCooldown(int abilitySlot, float percent)
	{
		gameMenu.ReportAbilityCooldown(abilitySlot, percent);
	}

	/// <summary>
	/// The best shown is the one that stood before this round, so only a higher score is a new best.
	/// </summary>
	public void PlayerDied()
	{
		IsRunning = false;
		int best = PlayerData.EndlessHighScore;
		if (score > best)
		{
			PlayerData.EndlessHighScore = score;
		}
		PlayerData.NumberOfCoins += coins;
		Globals.newAbilities = LevelSystem.GetNewAbilities(startLevel, LevelSystem.GetLevel());
		gameMenu.ShowEnd(score, best, coins, Globals.newAbilities.Count > 0);
	}

	/// <summary>
	/// Leaving the round, even from the pause menu or mid-tantrum, leaves the time running and no tantrum.
	/// </summary>
	public void BackToMainMenu()
	{
		IsRunning = false;
		Time.timeScale = 1f;
		player.IsHavingTantrum = false;
		Globals.IsHavingTantrum = false;
	}

	public void EndGameBackToMainMenu()
	{
		BackToMainMenu();
	}
}
