/*
 * Builds the scene the game scripts expect, out of empty objects. Prefabs runs first: it creates
 * the animation clips, the shared effect and coin templates, and every loadable template, handing
 * each to Host.Register under its resource path or to Host.Prefab. Build then creates the canvas,
 * menus, panels and managers and sets the links between them by hand. Fill gives each public
 * object field still left null a fresh placeholder, so a link set before its owner's Fill call is
 * kept and gets no placeholder.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene as blank placeholders: the objects that MainEntry and the menu scripts reference,
/// wired as their fields say, and a prefab under every path that Resources.Load names.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by Prefabs and read by Build, Baby and Enemy; they stay null until Prefabs has run.
    /// </summary>
    static GameObject effect, coin;
    /// <summary>
    /// One array of seven clips, shared by every baby and every costume-piece animator.
    /// </summary>
    static AnimationClip[] babyClips;

    public static void Build()
    {
        // Runs first because Prefabs and the wardrobe rows both read CostumeList.Costumes.
        CostumeList.Init();
        // Must come before Baby below, which reads babyClips and effect.
        Prefabs();

        // Made with a RectTransform, so every object later parented to the canvas gets one too,
        // through Obj's parent check.
        Transform canvas = Obj("Canvas", null, true, true).transform;
        var gameplay = Script<GameplayManager>("GameplayManager");
        GameObject levelContainer = Obj("LevelContainer");
        GameObject menu3D = Obj("Menu3DElements");
        Player menuBaby = Baby("MenuBaby", menu3D.transform);
        menuBaby.IsMenuBaby = true;
        var coinSpawner = Script<CoinSpawner>("CoinSpawner", menu3D.transform);
        // Local to Menu3DElements: one unit up and three ahead of it.
        coinSpawner.transform.localPosition = new Vector3(0, 1, 3);
        coinSpawner.coin = coin;

        // Fill returns the same script, so the image it created exists when its colour is set to
        // fully transparent black.
        var transition = Fill(Script<Transition>("Transition", canvas, false));
        transition.image.color = new Color(0, 0, 0, 0);
        var mainMenu = Script<MainMenu>("MainMenu", canvas, false);
        mainMenu.transition = transition;
        var splash = Script<SplashScreen>("SplashScreen", canvas, false);
        splash.mainMenu = mainMenu;
        splash.fadeUpTime = 0.5f;
        splash.syvatorTime = 1;
        splash.ninjaTime = 1;
        splash.scaleTime = 1;
        // Filled after the hand-set fields, so mainMenu is kept; the float timings are never
        // touched, because Fill only handles engine object types.
        Fill(splash);

        // The main menu's panels.
        Transform menu = mainMenu.transform;
        var wardrobe = Script<CostumeSelectionMenu>("Wardrobe", menu);
        var purchase = Script<PurchaseCostumePanel>("PurchasePanel", canvas, false);
        purchase.costumeMenu = wardrobe;
        Fill(purchase);
        // One row for "Default" followed by one per costume name; with two costume names that is
        // three rows, Default first.
        wardrobe.costumes = CostumeList.Costumes.Prepend("Default").Select(name => Row(name, wardrobe, purchase)).ToArray();
        mainMenu.costumeMenu = wardrobe;
        mainMenu.enemyChallenge = Script<EnemyChallenge>("EnemyChallenge", menu);
        mainMenu.enemyChallenge.coinSpawner = coinSpawner;
        Fill(mainMenu.enemyChallenge);
        mainMenu.specificEnemyChallenge = Script<SpecificEnemyChallenge>("SpecificEnemyChallenge", menu);
        mainMenu.specificEnemyChallenge.coinSpawner = coinSpawner;
        Fill(mainMenu.specificEnemyChallenge);
        var gift = Fill(Script<FreeGiftPanel>("FreeGift", menu));
        gift.gameObject.AddComponent<FreeGiftManager>().coinSpawner = coinSpawner;
        Fill(Script<FreeGiftButton>("FreeGiftButton", menu));
        Fill(Script<LevelBar>("LevelBar", menu));
        // Not passed to Fill, so its object fields stay unassigned.
        Script<RotateBabyPanel>("RotateBabyPanel", menu);
        var rate = Script<RateTheGame>("RateGame", canvas, false);
        GameObject pause = Obj("PauseMenu", canvas, false, true);
        var selfie = Fill(Script<Selfie>("Selfie", canvas, false));
        // Fill created these three as active children; they start hidden here.
        selfie.SelfieTutorial.SetActive(false);
        selfie.flashImage.gameObject.SetActive(false);
        selfie.selfieCam.gameObject.SetActive(false);

        // The toy chest room and its loot menu.
        GameObject room = Obj("ToyChestRoom", null, false);
        var chest = Script<Animator>("Chest", room.transform);
        chest.SetClips(new AnimationClip("Idle", 1, true), new AnimationClip("Open", 1, false));
        var cube = Script<QuestionCube>("QuestionCube", room.transform);
        cube.explosionTemplate = effect;
        Fill(cube);
        var loot = Script<LootPanel>("LootMenu", canvas, false);
        var dialog = Script<LootDialog>("LootDialog", loot.transform, false);
        dialog.MainMenu = mainMenu.gameObject;
        dialog.LootMenu = loot.gameObject;
        dialog.ToyChestRoom = room;
        dialog.Menu3DElements = menu3D;
        dialog.costumeMenu = wardrobe;
        Fill(dialog);
        loot.chest = chest;
        loot.cube = cube;
        loot.lootDialog = dialog.gameObject;
        // chest, cube and lootDialog are set first, so Fill gives placeholders only to the loot
        // panel's remaining fields.
        Fill(loot);

        // The round's HUD, tutorial and end panel.
        var gameMenu = Script<GameMenu>("GameMenu", canvas, false);
        gameMenu.gameObject.AddComponent<AudioSource>();
        gameMenu.gameManager = gameplay;
        gameMenu.joystick = Script<Joystick>("Joystick", gameMenu.transform);
        // Filled before its object is stored, so the health bar's own fields are placeholders too.
        gameMenu.healthBar = Fill(Script<HealthBar>("HealthBar", gameMenu.transform)).gameObject;
        var tantrum = Script<TantrumAnimator>("TantrumButton", gameMenu.transform, false);
        tantrum.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        tantrum.gameObject.AddComponent<Image>();
        gameMenu.tantrumButton = tantrum.gameObject;
        // Must run before the loop below. MoveCircle, Ability1, Ability2, tantrumContainer and
        // experienceBar are not set before this call, so they come from Fill, while joystick,
        // healthBar and tantrumButton keep their hand-set objects.
        Fill(gameMenu);
        foreach (GameObject pulsing in new[] { gameMenu.MoveCircle, gameMenu.Ability1, gameMenu.Ability2, gameMenu.healthBar, gameMenu.tantrumContainer, gameMenu.experienceBar })
            pulsing.AddComponent<BigSmall2D>();
        // The experience bar gets a second LevelBar of its own, apart from the menu's LevelBar
        // object.
        Fill(gameMenu.experienceBar.AddComponent<LevelBar>());
        gameplay.gameUI = gameMenu;
        // Read after Fill(gameMenu), which may have given elementUI a placeholder.
        gameplay.gameUIElements = gameMenu.elementUI;
        gameplay.MainMenu = mainMenu.gameObject;
        gameplay.RateGameUI = rate.gameObject;
        Fill(gameplay);

        // Created last, once everything it links to exists; it is not passed to Fill, and its
        // links come from the lines below.
        var main = Script<MainEntry>("MainEntry");
        main.SplashScreen = splash.gameObject;
        main.MainMenuCamera = Script<Camera>("MainMenuCamera");
        main.gameplayManager = gameplay;
        main.levelContainer = levelContainer;
        main.menuBaby = menuBaby;
        main.EnemyHealthContainer = Obj("EnemyHealthContainer", canvas, true, true);
        main.MainMenu = mainMenu.gameObject;
        main.GameUI = gameMenu.gameObject;
        main.PauseMenu = pause;
    }

    /// <summary>
    /// The object gets a RectTransform when ui is asked for or when the parent already has one, so
    /// UI children never need the flag, and a null parent leaves a root object. SetParent with
    /// false keeps the new object's local values, and activity is set only after parenting.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        GameObject go = ui || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// For example, Script&lt;MainMenu&gt;("MainMenu", canvas, false) is an inactive UI object
    /// carrying MainMenu.
    /// </summary>
    static T Script<T>(string name, Transform parent = null, bool active = true, bool ui = false) where T : Component => Obj(name, parent, active, ui).AddComponent<T>();

    /// <summary>
    /// Gives each public object field that is still unassigned, and that the editor would show, a
    /// new placeholder: a child named OWNER.FIELD for an object or component, else a blank asset.
    /// </summary>
    static T Fill<T>(T script, params string[] skip) where T : Component
    {
        // Public instance fields of the script's actual type, inherited ones included, so a
        // subclass's own fields are filled too.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            // Skipped: a field already set, a name in skip, a field hidden from the inspector, and
            // any type that is not an engine object, such as numbers, strings and arrays.
            if (field.GetValue(script) != null || skip.Contains(field.Name) || field.IsDefined(typeof(HideInInspector)) || !typeof(UnityEngine.Object).IsAssignableFrom(type))
                continue;
            // For example, the field flashImage on Selfie becomes "Selfie.flashImage".
            string name = script.name + "." + field.Name;
            UnityEngine.Object value;
            if (type == typeof(GameObject))
                value = Obj(name, script.transform);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                // A component field gets its own child object, and a MonoBehaviour placeholder is
                // filled in turn, so placeholders nest as deep as their fields go.
                Component component = Obj(name, script.transform).AddComponent(type);
                if (component is SkinnedMeshRenderer renderer)
                    renderer.materials = new[] { new Material(), new Material() };
                value = component is MonoBehaviour ? Fill(component) : component;
            }
            else if (type == typeof(RenderTexture))
                value = new RenderTexture(1000, 1000, 24);
            else
                value = (UnityEngine.Object)Activator.CreateInstance(type);
            value.name = name;
            field.SetValue(script, value);
        }
        return script;
    }

    static CostumeSelection Row(string costume, CostumeSelectionMenu wardrobe, PurchaseCostumePanel purchase)
    {
        var row = Script<CostumeSelection>("Wardrobe." + costume, wardrobe.transform);
        row.CostumeName = costume;
        row.costumeMenu = wardrobe;
        row.purchasePanel = purchase;
        // The default outfit has only a head and a diaper.
        Fill(row, costume == "Default" ? new[] { "Torso", "Hands", "Feet" } : new string[0]);
        // The ?. skips null pieces, so the Default row gets Buttons only on Head and Diaper.
        foreach (Image piece in new[] { row.Head, row.Torso, row.Hands, row.Diaper, row.Feet })
            piece?.gameObject.AddComponent<Button>();
        return row;
    }

    static Player Baby(string name, Transform parent)
    {
        var baby = Script<Player>(name, parent);
        baby.gameObject.AddComponent<Animator>().SetClips(babyClips);
        baby.gameObject.AddComponent<Rigidbody>();
        // A child placed half a unit up and half a unit forward of the baby.
        Obj("HeadButtEffect", baby.transform).transform.localPosition = new Vector3(0, 0.5f, 0.5f);
        baby.levelUpEffect = effect;
        baby.force = 1;
        baby.maxSpeed = 4;
        // healthBar and babyCollider stay null here; Prefabs later sets babyCollider on the level
        // baby, while the menu baby keeps both null.
        return Fill(baby, "healthBar", "babyCollider");
    }

    static void Prefabs()
    {
        // Each ability clip lasts 0.6 and fires OnFirstAnimationEvent at 0.3 with the ability's
        // number; extra events follow, so DiaperSmash also fires OnSecondAnimationEvent at 0.4.
        AnimationClip Ability(string name, AbilityID id, params AnimationEvent[] more) =>
            new AnimationClip(name, 0.6f, false, more.Prepend(new AnimationEvent(0.3f, "OnFirstAnimationEvent", (int)id)).ToArray());
        babyClips = new[]
        {
            new AnimationClip("StandAction", 1, true),
            new AnimationClip("DeathFall", 1, false),
            Ability("Punch", AbilityID.PUNCH),
            Ability("Kick", AbilityID.KICK),
            Ability("DiaperSmash", AbilityID.DIAPER_SMASH, new AnimationEvent(0.4f, "OnSecondAnimationEvent", (int)AbilityID.DIAPER_SMASH)),
            Ability("HeadButt", AbilityID.HEAD_BUTT),
            Ability("StinkyDiaper", AbilityID.STINKY_DIAPER),
        };

        // The one generic effect template, reused for level-ups, cube explosions and enemy spawn
        // and poof effects.
        effect = Effect("Effect");
        Host.Register("Effects/DiaperSmash", Effect("DiaperSmash"));
        Host.Register("Effects/HeadButt", Effect("HeadButt"));

        var coinScript = Script<Coin>("Coin");
        coinScript.gameObject.AddComponent<Rigidbody>();
        // A one-unit trigger child, switched off on the next line.
        coinScript.collisionObject = Trigger("Coin.collisionObject", coinScript.transform, 1);
        coinScript.collisionObject.SetActive(false);
        // The template returned by Host.Prefab is what the coin spawner and every enemy receive.
        coin = Host.Prefab(Fill(coinScript).gameObject);

        // Each hit box is named after its script type, so paths come out as, for example,
        // Characters/AbilityColliders/KickCollider, the path Kick.Init loads. The diaper smash box
        // is 3 wide, the stinky diaper box 4, and the rest 1.
        foreach (GameObject hitbox in new[] { Hitbox<PunchCollider>(1), Hitbox<KickCollider>(1), Hitbox<DiaperSmashCollider>(3), Hitbox<HeadButtCollider>(1), Hitbox<StinkyDiaperCollider>(4), Hitbox<EnemyPunchCollider>(1) })
            Host.Register("Characters/AbilityColliders/" + hitbox.name, hitbox);

        // The level baby: a root object tagged Player, with a one-unit-tall box collider standing
        // on its position.
        Player baby = Baby("Baby", null);
        baby.gameObject.tag = "Player";
        var body = baby.gameObject.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 0.5f, 0);
        body.size = new Vector3(0.8f, 1, 0.8f);
        baby.babyCollider = body;
        Host.Prefab(baby.gameObject);
        // All three levels get the same baby template for their player spawners.
        foreach (string level in new[] { "Sandbox", "Playroom", "Carnival" })
            Host.Register("Levels/" + level, Level(level, baby.gameObject));

        var camera = Script<LevelCamera>("LevelCamera");
        camera.gameObject.tag = "LevelCamera";
        camera.gameObject.AddComponent<Camera>();
        // player is skipped, so the camera's player field stays null.
        Host.Register("LevelElements/LevelCamera", Fill(camera, "player").gameObject);

        var healthBar = Fill(Script<EnemyHealthBar>("EnemyHealthBar", null, true, true));
        Host.Prefab(healthBar.gameObject);
        // One charge box and one strike box, shared by regular and boss versions alike.
        GameObject charge = Hitbox<UnicornChargeCollider>(1), strike = Hitbox<ClownAttackCollider>(1);
        // Regular enemies come first, then bosses; the suffix gives six paths, such as
        // Characters/Clown and Characters/ClownBoss.
        foreach (bool boss in new[] { false, true })
        {
            string suffix = boss ? "Boss" : "";
            Host.Register("Characters/Teddybear" + suffix, Enemy<Teddybear>("Teddybear" + suffix, boss ? EnemyType.BEAR_BOSS : EnemyType.TEDDYBEAR, boss, healthBar.gameObject).gameObject);
            Unicorn unicorn = Enemy<Unicorn>("Unicorn" + suffix, boss ? EnemyType.UNICORN_BOSS : EnemyType.UNICORN, boss, healthBar.gameObject);
            unicorn.chargeColliderTemplate = charge;
            unicorn.chargeSpeed = 8;
            Host.Register("Characters/Unicorn" + suffix, unicorn.gameObject);
            Clown clown = Enemy<Clown>("Clown" + suffix, boss ? EnemyType.CLOWN_BOSS : EnemyType.CLOWN, boss, healthBar.gameObject);
            clown.attackColliderTemplate = strike;
            Host.Register("Characters/Clown" + suffix, clown.gameObject);
        }

        // For Default and for each costume: four animated pieces and a Torso material, registered
        // under paths such as Costumes/Default/Head.
        foreach (string costume in CostumeList.Costumes.Prepend("Default"))
        {
            foreach (string piece in new[] { "Head", "Hands", "Diaper", "Feet" })
            {
                var animator = Script<Animator>(costume + " " + piece);
                animator.SetClips(babyClips);
                Host.Register("Costumes/" + costume + "/" + piece, animator.gameObject);
            }
            // The torso is registered as a material, not as an object.
            Host.Register("Costumes/" + costume + "/Torso", new Material { name = costume + " Torso" });
        }
    }

    static GameObject Effect(string name)
    {
        var effectScript = Script<SpecialEffectKill>(name);
        effectScript.DeathTime = 1;
        // DeathTime is set before the object is handed to Host.Prefab.
        return Host.Prefab(effectScript.gameObject);
    }

    /// <summary>
    /// A trigger box, SIZE wide and 1 high, standing on its object's position.
    /// </summary>
    static GameObject Trigger(string name, Transform parent, float size)
    {
        var box = Script<BoxCollider>(name, parent);
        box.isTrigger = true;
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(size, 1, size);
        return box.gameObject;
    }

    static GameObject Hitbox<T>(float size) where T : MonoBehaviour
    {
        // A root trigger named after T; its script is filled before the object goes to
        // Host.Prefab.
        GameObject hitbox = Trigger(typeof(T).Name, null, size);
        Fill(hitbox.AddComponent<T>());
        return Host.Prefab(hitbox);
    }

    static GameObject Level(string name, GameObject baby)
    {
        var level = Script<Level>(name);
        var floor = Script<BoxCollider>("Floor", level.transform);
        floor.gameObject.tag = "Floor";
        // With centre -0.5 and height 1, the floor's top sits at y = 0, across 1000 by 1000.
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(1000, 1, 1000);
        var spawner = Script<PlayerSpawner>("PlayerSpawner", level.transform);
        spawner.playerTemplate = baby;
        level.playerSpawner = spawner.gameObject;
        // Two enemy spawners, at x = -8 and x = 8, both 8 units ahead, each with a 4 by 4 trigger
        // area.
        level.enemySpawners = new[] { -8f, 8f }.Select(x =>
        {
            var enemySpawner = Script<EnemySpawner>("EnemySpawner", level.transform);
            enemySpawner.transform.localPosition = new Vector3(x, 0, 8);
            var area = enemySpawner.gameObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(4, 1, 4);
            return enemySpawner;
        }).ToArray();
        return level.gameObject;
    }

    static T Enemy<T>(string name, EnemyType type, bool boss, GameObject healthBar) where T : Enemy
    {
        var enemy = Script<T>(name);
        enemy.gameObject.tag = "Enemy";
        // Bosses are built at twice the size.
        enemy.transform.localScale = Vector3.one * (boss ? 2 : 1);
        enemy.gameObject.AddComponent<Rigidbody>();
        enemy.gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        enemy.gameObject.AddComponent<Animator>().SetClips(
            new AnimationClip("Walk", 1, true),
            new AnimationClip("Attack", 1, false, new AnimationEvent(0.5f, "OnFirstAnimationEvent")));
        enemy.type = type;
        enemy.IsBoss = boss;
        enemy.force = 0.5f;
        enemy.maxSpeed = 3;
        enemy.attackRange = 1.5f;
        // Plain round weights: a bear is the commonest, a boss the rarest.
        enemy.SpawnChance = new[] { 50, 30, 20, 5, 3, 2 }[(int)type];
        // A boss gets 250, five times the regular 50.
        enemy.SpawnCoinChance = boss ? 250 : 50;
        enemy.Coin = coin;
        enemy.SpawnEffect = effect;
        enemy.PoofEffect = effect;
        enemy.HealthBarTemplate = healthBar;
        // Skip names that a type lacks never match and are ignored; the unicorn and clown
        // templates are set by the caller after Enemy returns.
        Fill(enemy, "meshRenderer2", "chargeColliderTemplate", "attackColliderTemplate");
        Host.Prefab(enemy.gameObject);
        return enemy;
    }
}
