/*
 * Drives the menus through Session commands such as wait, key, call, click, down and drag, with
 * PlayerData set directly where a state is needed, then asserts on active objects, texts, buttons,
 * coins and the tagged lines the game told the host. A Session opened on an earlier session's
 * Folder shares its saved data, which is how restarts are checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

public class MenuTests
{
    [Fact]
    public void AFreshStartRunsTheSplashScreenIntoTheMainMenu()
    {
        using var game = new Session();
        Assert.True(Find("SplashScreen").activeSelf);
        Assert.False(Find("MainMenu").activeSelf);
        // The splash screen is up at start and 5 s later has given way to the main menu, with
        // FirstTime still set.
        game.Do("wait 5");
        Assert.False(Find("SplashScreen").activeSelf);
        Assert.True(Find("MainMenu").activeSelf);
        Assert.True(PlayerData.FirstTime);
        Assert.Contains("Default Head(Clone)", Worn(Find("MenuBaby").transform));
        Assert.Contains("Default Diaper(Clone)", Worn(Find("MenuBaby").transform));
        Assert.Equal("1", Text("LevelBar.level"));
        Assert.True(File.Exists(Path.Combine(game.Folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TheBackKeyPausesAndResumesARoundAndQuitsFromTheMenu()
    {
        using var game = new Session();
        game.Round();
        // Escape in a round pauses, with timeScale 0 and the pause menu shown, and a second Escape
        // resumes; from the main menu the same key asks the host to quit instead.
        game.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PauseMenu").activeSelf);
        game.Do("key Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("PauseMenu").activeSelf);
        Assert.False(Host.QuitRequested);
        game.Do("call GameplayManager BackToMainMenu", "key Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheWardrobePutsOnAndTakesOffOwnedPiecesAndOffersTheOthers()
    {
        using var first = new Session();
        // The Cowboy head is given to the player before the menus start, so the wardrobe can equip
        // it.
        PlayerData.SetCostumePiece("Cowboy", CostumePiece.HEAD, true, false);
        first.Do("wait 5", "call Wardrobe.Cowboy EquipHead");
        Assert.Equal(Color.green, Get<Image>("Wardrobe.Cowboy.Head").color);
        Assert.Equal(Color.white, Get<Image>("Wardrobe.Default.Head").color);

        // A session on the first one's folder must read the equipped head back from saved data.
        using var restart = new Session(first.Folder);
        restart.Do("wait 5");
        Assert.Equal("Cowboy", PlayerData.Head);
        Assert.Contains("Cowboy Head(Clone)", Worn(Find("MenuBaby").transform));
        // Equipping the head already worn takes it off: Head becomes empty and no head copy stays
        // on the baby.
        restart.Do("call Wardrobe.Cowboy EquipHead");
        Assert.Equal("", PlayerData.Head);
        Assert.DoesNotContain(Worn(Find("MenuBaby").transform), name => name.EndsWith("Head(Clone)"));

        Assert.True(Find("Wardrobe.Ninja.HeadShop").activeSelf);
        Assert.False(Get<Button>("Wardrobe.Ninja.Head").interactable);
        // At 70 coins against a price of 100 the panel reports 30 to go with looting off; at
        // exactly 100 it turns on. Index 0 opens the HEAD piece and 4 the FEET piece.
        PlayerData.NumberOfCoins = 70;
        restart.Do("call Wardrobe.Ninja ShowPurchasePanel 0");
        Assert.True(Find("PurchasePanel").activeSelf);
        Assert.Equal("Ninja HEAD", Text("PurchasePanel.titleText"));
        Assert.Equal("30 to go", Text("PurchasePanel.lootText"));
        Assert.False(Get<Button>("PurchasePanel.lootButton").interactable);
        PlayerData.NumberOfCoins = 100;
        restart.Do("call Wardrobe.Ninja ShowPurchasePanel 4");
        Assert.Equal("Ninja FEET", Text("PurchasePanel.titleText"));
        Assert.Equal("Loot Toy Chest", Text("PurchasePanel.lootText"));
        Assert.True(Get<Button>("PurchasePanel.lootButton").interactable);
    }

    [Fact]
    public void DraggingAcrossHalfTheScreenTurnsTheMenuBabyAQuarter()
    {
        using var game = new Session();
        // The pointer goes down at 960, 500 and drags to 480, 500; the baby must end turned 90
        // degrees about y, to one decimal place.
        game.Do("wait 5", "down RotateBabyPanel 960 500", "drag RotateBabyPanel 480 500");
        Assert.Equal(90, Find("MenuBaby").transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void TheToyChestSellsOneRandomPieceForAHundredCoins()
    {
        using var game = new Session();
        PlayerData.NumberOfCoins = 150;
        // Activating the rooms by call jumps straight to the toy chest; two clicks and 2 s do not
        // open the dialog, and a third click opens it and spends 100 of the 150 coins.
        game.Do("wait 5", "call MainMenu SetActive false", "call Menu3DElements SetActive false", "call ToyChestRoom SetActive true",
            "call LootMenu SetActive true", "call LootMenu Reset", "click LootMenu", "click LootMenu", "wait 2");
        Assert.False(Find("LootDialog").activeSelf);
        game.Do("click LootMenu", "wait 2");
        Assert.True(Find("LootDialog").activeSelf);
        Assert.False(Find("QuestionCube").activeSelf);
        Assert.Equal(50, PlayerData.NumberOfCoins);
        // The dialog text reads as costume, space, piece and a closing '!': 'Ninja FEET!' gives
        // costume Ninja and piece FEET, which the player must now own.
        string[] won = Text("LootDialog.costumeText").TrimEnd('!').Split(' ');
        var piece = Enum.Parse<CostumePiece>(won[1]);
        Assert.True(PlayerData.GetCostumePiece(won[0], piece));

        game.Do("call LootDialog GoBackToMainMenu");
        Assert.True(Find("MainMenu").activeSelf);
        Assert.False(Find("ToyChestRoom").activeSelf);
        // The check mark's name puts the piece in title case, so FEET looks for
        // Wardrobe.Ninja.FeetCheck.
        Assert.True(Find("Wardrobe." + won[0] + "." + won[1][0] + won[1][1..].ToLower() + "Check").activeSelf);
    }

    [Fact]
    public void TheFreeGiftIsCollectedOnceAndTheNextOneIsScheduled()
    {
        using var game = new Session();
        game.Do("wait 5");
        int gift = PlayerData.FreeGiftNumCoins;
        Assert.True(gift >= 25 && gift <= 50 && gift % 5 == 0);
        Assert.Equal("Collect <color=#32E332FF>" + gift + "</color> coins!", Text("FreeGift.text"));

        game.Do("call FreeGift CollectGift");
        Assert.Equal(gift, PlayerData.NumberOfCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("FreeGiftLevel", 0));
        // Collecting schedules a notification between 290000 and 299999 ms ahead, and it is the
        // last line told to the host.
        Assert.Equal("Ready in <color=#32E332FF>0:04</color>", Text("FreeGift.text"));
        Assert.Matches(@"^\[notification\] Ninja Baby \| Your free gift is ready! \| in 29\d{4} ms$", Host.Told.Last());
        // Ten coin copies appear and are all gone within 3 s, and the balance stays at the gift,
        // so they add nothing themselves.
        Assert.Equal(10, Host.Scene.Count(g => g.name == "Coin(Clone)"));
        game.Do("wait 3");
        Assert.Equal(0, Host.Scene.Count(g => g.name == "Coin(Clone)"));
        Assert.Equal(gift, PlayerData.NumberOfCoins);
    }

    [Fact]
    public void TheDailyChallengeCountsKillsUpToItsTargetAndPaysOnce()
    {
        using var game = new Session();
        game.Do("wait 5");
        int target = PlayerData.Challenge1MaxCount;
        Assert.True(target >= 100 && target <= 200 && target % 10 == 0);
        Assert.Equal("0/" + target, Text("EnemyChallenge.EnemyCount"));
        // One short of the target, two kills would reach target + 1, but the count must stop at
        // target/target.
        PlayerData.Challenge1CurrentCount = target - 1;

        game.Round();
        Kill(Spawn(EnemyType.TEDDYBEAR, 0, 5));
        Kill(Spawn(EnemyType.CLOWN, 0, 5));
        game.Do("call GameplayManager BackToMainMenu");
        Assert.Equal(target + "/" + target, Text("EnemyChallenge.EnemyCount"));
        Assert.True(Get<Button>("EnemyChallenge.collectButton").interactable);

        game.Do("call EnemyChallenge CollectChallenge");
        Assert.Equal(25, PlayerData.NumberOfCoins);
        Assert.True(Find("EnemyChallenge.Completed").activeSelf);
        Assert.False(Get<Button>("EnemyChallenge.collectButton").interactable);
    }

    [Fact]
    public void TheSpecificEnemyChallengeOpensAtLevelTenAndCountsItsOwnType()
    {
        using var game = new Session();
        game.Do("wait 5");
        // The second challenge stays locked until level 10; once the level is set, calling Begin
        // must unlock it.
        Assert.True(Find("SpecificEnemyChallenge.Locked").activeSelf);
        LevelSystem.InitLevelSystem(10, 0);
        PlayerData.Level = 10;
        game.Do("call MainMenu Begin");
        Assert.False(Find("SpecificEnemyChallenge.Locked").activeSelf);
        var type = (EnemyType)PlayerData.Challenge2EnemyType;
        Assert.Equal(new[] { "CRAWLERS", "UNICORNS", "CLOWNS" }[(int)type], Text("SpecificEnemyChallenge.EnemyType"));
        int target = PlayerData.Challenge2MaxCount;
        Assert.Equal("0/" + target, Text("SpecificEnemyChallenge.EnemyCount"));

        // Starting three short: a kill of the next type round the three, (type + 1) % 3, does not
        // count, one of the type leaves target - 2, and one of the value three above completes it.
        PlayerData.Challenge2CurrentCount = target - 3;
        game.Round();
        Kill(Spawn((EnemyType)(((int)type + 1) % 3), 0, 5));
        Kill(Spawn(type, 0, 5));
        Assert.Equal(target - 2, PlayerData.Challenge2CurrentCount);
        Kill(Spawn(type + 3, 0, 5));
        game.Do("call GameplayManager BackToMainMenu", "call SpecificEnemyChallenge CollectChallenge");
        Assert.Equal(target + "/" + target, Text("SpecificEnemyChallenge.EnemyCount"));
        Assert.Equal(25, PlayerData.NumberOfCoins);
        Assert.True(Find("SpecificEnemyChallenge.Completed").activeSelf);
    }

    [Fact]
    public void TheRatingPromptComesAfterTheSecondRoundOnlyAndOpensTheStore()
    {
        using var game = new Session();
        for (int round = 1; round <= 3; round++)
        {
            // Each round the baby takes 100000 damage and 4 s later the game returns to the menu;
            // the rating prompt shows after the second round only.
            game.Round().ApplyDamage(100000);
            game.Do("wait 4", "call GameplayManager EndGameBackToMainMenu");
            Assert.Equal(round == 2, Find("RateGame").activeSelf);
            if (round == 2)
                game.Do("call RateGame Rate", "call RateGame SetActive false");
        }
        Assert.Contains("[url] market://details?id=com.NinjaBaby", Host.Told);
    }

    [Fact]
    public void TheSelfieTeachesOnceTakesAPictureAndSharesItAsAPng()
    {
        using var first = new Session();
        first.Do("wait 5", "call Selfie SetActive true");
        // The tutorial shows on the first visit; after a restart on the same folder it no longer
        // does.
        Assert.True(Find("Selfie.SelfieTutorial").activeSelf);
        first.Do("call Selfie.SelfieTutorial SetActive false", "call Selfie TakeSelfie");
        Assert.True(Find("Selfie.flashImage").activeSelf);
        first.Do("wait 1");
        Assert.False(Find("Selfie.flashImage").activeSelf);
        float tilt = Find("Selfie.selfieImage").transform.rotation.eulerAngles.z;
        // The picture tilts 3 degrees either way, to two decimals: a tilt of 357 gives min(357, 3)
        // = 3.
        Assert.Equal(3, Math.Min(tilt, 360 - tilt), 2);

        first.Do("call Selfie ShareSelfie");
        string path = first.Folder + "/Screenshots/selfie.png";
        // The shared file must begin with the PNG signature and be reported to the host with the
        // share text.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path)[..4]);
        Assert.Equal("[share] Check out my Ninja Baby! | " + path, Host.Told.Last());

        using var restart = new Session(first.Folder);
        restart.Do("wait 5", "call Selfie SetActive true");
        Assert.False(Find("Selfie.SelfieTutorial").activeSelf);
    }

    [Fact]
    public void TheLevelBarShowsTheLevelAndItsExperienceAndIsFullAtTheTop()
    {
        using var game = new Session();
        game.Do("wait 5");
        // Level 1 needs 100: adding 150 reaches level 2 with 50 of its 141 done, and the bar fills
        // 50/141, about 0.3546, to four decimals.
        Assert.Equal("0/100", Text("LevelBar.XP"));
        LevelSystem.AddXP(150);
        game.Do("wait 0.1");
        Assert.Equal("2", Text("LevelBar.level"));
        Assert.Equal("50/141", Text("LevelBar.XP"));
        Assert.Equal(50f / 141, Get<Image>("LevelBar.XPBar").fillAmount, 4);
        // At level 25 the experience text is empty and the bar full.
        LevelSystem.InitLevelSystem(25, 0);
        game.Do("wait 0.1");
        Assert.Equal("25", Text("LevelBar.level"));
        Assert.Equal("", Text("LevelBar.XP"));
        Assert.Equal(1, Get<Image>("LevelBar.XPBar").fillAmount);
    }
}
