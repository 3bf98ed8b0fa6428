/*
 * Sets the game up when the scene starts. It logs an analytics event, loads saved player data,
 * publishes scene objects to Globals, gives the menu player its abilities, starts ads where the
 * platform supports them, seeds the level system, shows the splash screen and starts Google Play
 * sign-in. Each frame, Update maps the Escape key to quitting from the main menu or pausing and
 * resuming during play. Start's order matters, because later steps read state that earlier steps
 * fill in.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;
using GooglePlayGames;

public class MainEntry : MonoBehaviour {

    public GameObject SplashScreen;
    public Camera MainMenuCamera;
    public GameplayManager gameplayManager;
    public GameObject levelContainer;
    public Player menuBaby;
    public GameObject EnemyHealthContainer;
    public GameObject MainMenu;
    public GameObject GameUI;
    public GameObject PauseMenu;


    private bool playerLoaded = false, playerEnemiesKilledLoaded = false;
    private AndroidUltimatePluginController androidUltimatePluginController;
    // Use this for initialization
    void Start () {
        //Set up analytics stuff
        
        Analytics.CustomEvent("GameStart");

        //Loads stuffs
        CostumeList.Init();
        // Must follow CostumeList.Init, because Load sizes its costume arrays from
        // CostumeList.Costumes.
        PlayerData.Load();
        playerLoaded = true;

        //Inits stuff that will be used
        Globals.MaxEnemies = 10;
        // Globals is filled before any gameplay code runs, so other objects can reach these scene
        // references without their own links.
        Globals.gameplayManager = gameplayManager;        
        Globals.levelContainer = levelContainer;
        Globals.MainMenuCamera = MainMenuCamera;
        Globals.enemyPunchCollider = (GameObject)Resources.Load("Characters/AbilityColliders/EnemyPunchCollider");
        Globals.menuBaby = menuBaby;
        Globals.EnemyHealthContainer = EnemyHealthContainer;

        //Inits player
        menuBaby.InitPlayer();
        // Abilities are added only after InitPlayer has run on the menu player.
        menuBaby.AddAbility(new Punch());
        menuBaby.AddAbility(new Kick());
        menuBaby.AddAbility(new DiaperSmash());
        menuBaby.AddAbility(new HeadButt());
        menuBaby.AddAbility(new StinkyDiaper());

        //Init UnityAds
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
        else
        {
            Debug.Log("Platform not supported");
        }
        

        // Reads PlayerData.Level and PlayerData.XP, so it must stay after PlayerData.Load.
        LevelSystem.InitLevelSystem(PlayerData.Level, PlayerData.XP);

        //Turn on splash screen
        SplashScreen.SetActive(true);
        SplashScreen.GetComponent<SplashScreen>().Begin();

        
        //Init Google Services
        PlayGamesPlatform.Activate();
        androidUltimatePluginController = AndroidUltimatePluginController.GetInstance();
        // The plugin instance is fetched once and kept in a field; only its debug output is set
        // here.
        androidUltimatePluginController.SetDebug(UAUIC_Debug.Disable);     
        //Login for Google Play
        Social.localUser.Authenticate((bool success) => {
        });
    }
    
    void OnApplicationQuit()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits only from the main menu; if neither the main menu nor the game UI is
            // active, the key does nothing.
            if(MainMenu.activeInHierarchy)
            {
                Application.Quit();
            }
            else if(GameUI.activeInHierarchy)
            {
                // Pause state is read from Time.timeScale: exactly 1 opens the pause menu, and any
                // other value closes it. Both branches call TogglePause, so the menu's visibility
                // and the pause state change together.
                if(Time.timeScale == 1)
                {
                    gameplayManager.TogglePause();
                    PauseMenu.SetActive(true);
                }                    
                else
                {
                    gameplayManager.TogglePause();
                    PauseMenu.SetActive(false);
                }                    
            }
        }
    }

}
