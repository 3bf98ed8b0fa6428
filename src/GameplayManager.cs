/*
 * Drives one play session. StartLevel builds a random level, the player, the ability buttons and
 * the camera, then creates a Game that gets the per-frame update and every gameplay report
 * forwarded from here. The steps run in this order because the player comes from the level, and
 * both the abilities and the camera need it. Both return paths tear down the level, drop the Game,
 * reopen the main menu and save PlayerData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GameplayManager : MonoBehaviour
{
	[HideInInspector]
	public Player player;
	[HideInInspector]
	public Level level;
	[HideInInspector]
	public LevelCamera levelCamera;
	public GameMenu gameUI;
	public GameObject gameUIElements;
	public GameObject MainMenu;
	public GameObject RateGameUI;
	/// <summary>
	/// Null between sessions; Update only ticks it while it is set.
	/// </summary>
	Game currentGame;

	public AudioClip endGameSound;
	public AudioClip enemySpawnSound;
	public AudioClip TantrumMusic;

	/// <summary>
	/// Names of level prefabs under the Levels resource folder; one is picked at random each
	/// session.
	/// </summary>
	string[] Levels;
	public Sprite PunchEmpty,PunchFill;
	public Sprite KickEmpty,KickFill;
	public Sprite TantrumEmpty,TantrumFill;
	public Sprite SmashEmpty,SmashFill;
	public Sprite HeadButtEmpty,HeadButtFill;
	public Sprite StinkyEmpty,StinkyFill;

	void Start()
	{
		Levels = new string[] {"Sandbox","Playroom", "Carnival"};

	}

	void Update()
	{
		if (currentGame != null) {
			currentGame.Update();
		}
	}

	public void StartLevel()
	{
		// The int overload excludes the maximum, so the index is always valid for the three names.
		int levelIndex = UnityEngine.Random.Range(0,Levels.Length);
		InitLevel (Levels [levelIndex]);
		InitPlayer ();
		InitAbilityButtons ();
		gameUI.gameObject.SetActive (true);
		gameUI.Reset ();

		// Reset before the game starts so an enemy count from an earlier session doesn't carry
		// over.
		Globals.NumEnemiesAlive = 0;

		InitCamera ();
		currentGame = new Game();
		currentGame.gameMenu = gameUI;
		currentGame.Init (player,level.enemySpawners, enemySpawnSound);
		// Until the tutorial has been finished once, the game waits, and EndTutorial starts it
		// later.
		if (PlayerData.GameTutorial == 1) {
			currentGame.Start ();
		} else {
			gameUI.StartTutorial ();
		}

		Analytics.CustomEvent("LevelStart", new Dictionary<string, object>
			{
				{ "Level", Levels[levelIndex] },
				{ "Slot1", PlayerData.Slot1Ability.ToString() },
				{ "Slot2", PlayerData.Slot2Ability.ToString() },
				{ "Head", PlayerData.Head },
				{ "Torso", PlayerData.Torso },
				{ "Hands", PlayerData.Hands },
				{ "Diaper", PlayerData.Diaper },
				{ "Feet", PlayerData.Feet }
			}
		);
	}

	/// <summary>
	/// Starts the game that StartLevel held back, and records the tutorial as done so later
	/// sessions skip it.
	/// </summary>
	public void EndTutorial() {
		currentGame.Start ();
		PlayerData.GameTutorial = 1;
		PlayerData.Save ();
	}

	/// <summary>
	/// Sets each slot's empty and filled sprites from the saved ability. An ability with no case
	/// here leaves that slot's previous sprites in place.
	/// </summary>
	public void InitAbilityButtons()
	{
		switch (PlayerData.Slot1Ability) {
		case AbilityID.PUNCH:
			gameUI.Slot1Back.sprite = PunchEmpty;
			gameUI.Slot1Front.sprite = PunchFill;
			break;
		case AbilityID.KICK:
			gameUI.Slot1Back.sprite = KickEmpty;
			gameUI.Slot1Front.sprite = KickFill;
			break;
		case AbilityID.DIAPER_SMASH:
			gameUI.Slot1Back.sprite = SmashEmpty;
			gameUI.Slot1Front.sprite = SmashFill;
			break;
		case AbilityID.HEAD_BUTT:
			gameUI.Slot1Back.sprite = HeadButtEmpty;
			gameUI.Slot1Front.sprite = HeadButtFill;
			break;
		case AbilityID.STINKY_DIAPER:
			gameUI.Slot1Back.sprite = StinkyEmpty;
			gameUI.Slot1Front.sprite = StinkyFill;
			break;
		}


		switch (PlayerData.Slot2Ability) {
		case AbilityID.PUNCH:
			gameUI.Slot2Back.sprite = PunchEmpty;
			gameUI.Slot2Front.sprite = PunchFill;
			break;
		case AbilityID.KICK:
			gameUI.Slot2Back.sprite = KickEmpty;
			gameUI.Slot2Front.sprite = KickFill;
			break;
		case AbilityID.DIAPER_SMASH:
			gameUI.Slot2Back.sprite = SmashEmpty;
			gameUI.Slot2Front.sprite = SmashFill;
			break;
		case AbilityID.HEAD_BUTT:
			gameUI.Slot2Back.sprite = HeadButtEmpty;
			gameUI.Slot2Front.sprite = HeadButtFill;
			break;
		case AbilityID.STINKY_DIAPER:
			gameUI.Slot2Back.sprite = StinkyEmpty;
			gameUI.Slot2Front.sprite = StinkyFill;
			break;
		}
	}

	void InitCamera()
	{
		// Needs player already set by InitLevel so the camera has a target to follow.
		levelCamera = ((GameObject)Instantiate(Resources.Load("LevelElements/LevelCamera"))).GetComponent<LevelCamera>();
		levelCamera.transform.SetParent(Globals.levelContainer.transform);
		levelCamera.player = player;
		Camera.SetupCurrent(levelCamera.GetComponent<Camera>());
	}

	void InitLevel(string levelName)
	{
		level = ((GameObject)Instantiate(Resources.Load("Levels/" +levelName))).GetComponent<Level>();
		level.transform.SetParent(Globals.levelContainer.transform);
		// The level spawns the player and hands it to its enemy spawners before returning it.
		GameObject playerObj = level.InitLevel();
		player = playerObj.GetComponent<Player>();
	}

	void InitPlayer()
	{
		player.InitPlayer();
		player.transform.SetParent(Globals.levelContainer.transform);
		// Abilities are added for slot 1 first, then slot 2. If both slots hold the same ability,
		// it is added twice.
		player.healthBar = gameUI.healthBar.GetComponent<HealthBar>();
		switch (PlayerData.Slot1Ability) {
		case AbilityID.PUNCH:
			player.AddAbility(new Punch());
			break;
		case AbilityID.KICK:
			player.AddAbility(new Kick());
			break;
		case AbilityID.DIAPER_SMASH:
			player.AddAbility(new DiaperSmash());
			break;
		case AbilityID.HEAD_BUTT:
			player.AddAbility(new HeadButt());
			break;
		case AbilityID.STINKY_DIAPER:
			player.AddAbility(new StinkyDiaper());
			break;
		}


		switch (PlayerData.Slot2Ability) {
		case AbilityID.PUNCH:
			player.AddAbility(new Punch());
			break;
		case AbilityID.KICK:
			player.AddAbility(new Kick());
			break;
		case AbilityID.DIAPER_SMASH:
			player.AddAbility(new DiaperSmash());
			break;
		case AbilityID.HEAD_BUTT:
			player.AddAbility(new HeadButt());
			break;
		case AbilityID.STINKY_DIAPER:
			player.AddAbility(new StinkyDiaper());
			break;
		}
	}


	/// <summary>
	/// Stops game time when it is running and resumes at normal speed otherwise. Any other nonzero
	/// scale also counts as running and is set to zero.
	/// </summary>
	public void TogglePause()
	{
		if (Time.timeScale == 0) {
			Time.timeScale = 1f;
		} else {
			Time.timeScale = 0f;
		}
	}

	public void SetPlayerMovement(Vector2 playerDirection)
	{
		player.InputMovement(playerDirection);
	}

	public void SetPlayerAbility(int desiredAbility)
	{
		player.InputAbility(desiredAbility);
	}

	/// <summary>
	/// Each death counts as a completed nightmare, and that count later decides whether
	/// EndGameBackToMainMenu shows the rating prompt.
	/// </summary>
	public void PlayerDied()
	{
		gameUIElements.SetActive (false);
		currentGame.PlayerDied();
		AudioSource.PlayClipAtPoint(endGameSound,Vector3.zero);
		levelCamera.PlayerDied();
		PlayerData.NumberNightmaresCompleted++;
		// Objects tagged Enemy that have no Enemy component are skipped.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject e in enemies) {
			if (e.GetComponent<Enemy> ()) {
				e.GetComponent<Enemy> ().PoofEnemy ();
			}
		}
		PlayerData.Save ();
	}

	public void ReportEnemyKilled()
	{
		currentGame.ReportEnemyKilled();
	}

	/// <summary>
	/// Tantrum start and end also switch the camera's music between the tantrum clip and the game
	/// music.
	/// </summary>
	public void ReportTantrumOver() {
		currentGame.ReportTantrumOver();
		levelCamera.RestoreMusic();
	}

	public void ReportTantrumPercentage(float percent)
	{
		currentGame.ReportTantrumPercentage(percent);
	}

	public void StartTantrum()
	{
		currentGame.StartTantrum();
		levelCamera.FadeToMusic(TantrumMusic);
	}

	public void ReportCoinCollected()
	{
		currentGame.ReportCoinCollected();
	}

	/// <summary>
	/// Guarded so that calls made while no game exists are ignored.
	/// </summary>
	public void ReportAbilityCooldown(int abilitySlot, float percent)
	{
		if (currentGame != null) {
			currentGame.ReportAbilityCooldown(abilitySlot, percent);	
		}
	}

	public void BackToMainMenu()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject e in enemies) {
			e.GetComponent<Enemy> ().RemoveEnemy ();
		}

		// Destroy is deferred to the end of the frame, so the child count and indices stay stable
		// during the loop.
		for (int i = 0; i < Globals.levelContainer.transform.childCount; i++) {
			Destroy( Globals.levelContainer.transform.GetChild(i).gameObject );
		}
		gameUI.gameObject.SetActive (false);
		// The Game is notified before it is dropped. From here on, the reports that don't check
		// currentGame must not be called until StartLevel runs again.
		currentGame.BackToMainMenu ();
		currentGame = null;
		MainMenu.SetActive(true);
		MainMenu.GetComponent<MainMenu>().Begin ();
		Camera.SetupCurrent(Globals.MainMenuCamera);
		PlayerData.Save ();
	}

	public void EndGameBackToMainMenu() {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject e in enemies) {
			if (e.GetComponent<Enemy> ()) {
				e.GetComponent<Enemy> ().RemoveEnemy ();
			}
		}

		for (int i = 0; i < Globals.levelContainer.transform.childCount; i++) {
			Destroy( Globals.levelContainer.transform.GetChild(i).gameObject );
		}
		gameUI.gameObject.SetActive (false);
		currentGame.EndGameBackToMainMenu ();


		// The rating prompt appears once, after at least two completed runs, and the flag saved
		// below keeps it from showing again.
		if (PlayerData.NumberNightmaresCompleted >= 2 && PlayerData.HasAskedToRateGame == 0) {
			RateGameUI.SetActive (true);
			PlayerData.HasAskedToRateGame = 1;
		}
		currentGame = null;
		MainMenu.SetActive(true);
		MainMenu.GetComponent<MainMenu>().Begin ();
		Camera.SetupCurrent(Globals.MainMenuCamera);
		PlayerData.Save ();
	}
}
