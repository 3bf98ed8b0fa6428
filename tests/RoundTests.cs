/*
 * Plays whole rounds through Session's typed commands and checks what the screen and saved data
 * show: the tutorial's order of pulsing elements, joystick movement, each ability's hit and
 * cooldown fill, the tantrum cycle, coin pickup, end-of-round tallies and leaving from the pause
 * menu. Each test opens its own Session, so every test starts from a fresh save folder and the
 * same random seed. Session.Round skips the tutorial and sets the maximum enemy count to zero, so
 * the only enemies are the ones a test spawns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

public class RoundTests
{
    /// <summary>
    /// A pulsing element is recognised by its local x scale differing from 1.
    /// </summary>
    static Vector3 Scale(string name) => Find(name).transform.localScale;

    [Fact]
    public void AFirstRoundTeachesOneElementAtATimeAndALaterOneFightsAtOnce()
    {
        using var game = new Session();
        // Unlike Session.Round, this leaves the tutorial flag unset, so a fresh install enters the
        // tutorial.
        game.Do("wait 5", "call MainMenu Play", "wait 1");
        Player baby = Globals.gameplayManager.player;
        Assert.False(Find("MainMenu").activeSelf);
        Assert.Contains("Default Head(Clone)", Worn(baby.transform));
        Assert.Contains("Default Diaper(Clone)", Worn(baby.transform));
        Assert.Equal(Globals.gameplayManager.PunchFill, Get<Image>("GameMenu.Slot1Front").sprite);
        Assert.Equal(Globals.gameplayManager.KickFill, Get<Image>("GameMenu.Slot2Front").sprite);
        Assert.Same(Globals.gameplayManager.levelCamera.GetComponent<Camera>(), Camera.current);
        Assert.True(Find("GameMenu.TutorialPanel").activeSelf);
        Assert.False(Find("GameMenu.MoveCircle").activeSelf);
        game.Do("wait 3");
        Assert.Equal(0, Globals.NumEnemiesAlive);
        Assert.False(Find("Transition").activeSelf);

        string[] pulsing = { "GameMenu.MoveCircle", "GameMenu.Ability1", "GameMenu.Ability2", "HealthBar", "GameMenu.tantrumContainer", "GameMenu.experienceBar" };
        string[] steps = { "ShowMovement", "ShowAttack", "ShowHealth", "ShowTemperTantrum", "ShowLevelingUp", "ShowFinish" };
        // Each entry lists the indices into pulsing that must be scaled during that step; for
        // example, ShowAttack gives { 1, 2 }, so only Ability1 and Ability2 pulse, and ShowFinish
        // leaves nothing pulsing.
        int[][] shown = { new[] { 0 }, new[] { 1, 2 }, new[] { 3 }, new[] { 4 }, new[] { 5 }, new int[0] };
        for (int step = 0; step < steps.Length; step++)
        {
            game.Do("call GameMenu " + steps[step], "wait 0.3");
            for (int element = 0; element < pulsing.Length; element++)
                Assert.Equal(shown[step].Contains(element), Scale(pulsing[element]).x != 1);
        }
        // Only after both EndTutorial calls does the first enemy appear and the tutorial count get
        // saved as 1.
        game.Do("call GameMenu EndTutorial", "call GameplayManager EndTutorial", "wait 1");
        Assert.False(Find("GameMenu.TutorialPanel").activeSelf);
        Assert.Equal(1, Globals.NumEnemiesAlive);
        Assert.Equal(1, PlayerData.GameTutorial);

        // A second round must skip the tutorial entirely and start with an enemy already alive.
        game.Do("call GameplayManager BackToMainMenu", "call MainMenu Play", "wait 1");
        Assert.False(Find("GameMenu.TutorialContainer").activeSelf);
        Assert.Equal(1, Globals.NumEnemiesAlive);
    }

    [Fact]
    public void TheJoystickRunsTheBabyAndLettingGoStopsIt()
    {
        using var game = new Session();
        Player baby = game.Round();
        // A 200-pixel drag to the right must carry the baby along +x only (z stays 0 to three
        // places) and turn it to a yaw of 90 degrees.
        game.Do("down Joystick 100 100", "drag Joystick 300 100", "wait 1");
        Assert.InRange(baby.transform.position.x, 3, 4);
        Assert.Equal(0, baby.transform.position.z, 3);
        Assert.Equal(90, baby.transform.rotation.eulerAngles.y, 1);
        // Position is sampled 0.1 s after release and must not change over the next second.
        game.Do("up Joystick", "wait 0.1");
        float x = baby.transform.position.x;
        game.Do("wait 1");
        Assert.Equal(x, baby.transform.position.x);
    }

    /// <summary>
    /// At level 11, against a bear boss (765 health) in front of the baby; the base attack is 137.
    /// </summary>
    [Theory]
    [InlineData(AbilityID.PUNCH, 0.5f, 765 - 246)]
    [InlineData(AbilityID.KICK, 1f, 765 - 164)]
    [InlineData(AbilityID.DIAPER_SMASH, 1.7f, 765 - 123)]
    [InlineData(AbilityID.HEAD_BUTT, 2f, 765)]
    [InlineData(AbilityID.STINKY_DIAPER, 3f, 765 - 137)]
    public void EachAbilityLandsWithItsEffectAndShowsItsCooldown(AbilityID ability, float cooldown, float healthAfter)
    {
        using var game = new Session();
        // The level is set in both LevelSystem and PlayerData before Round starts the level-11
        // round.
        LevelSystem.InitLevelSystem(11, 0);
        PlayerData.Level = 11;
        // The ability under test goes into the second slot, with KICK in the first.
        game.Round(AbilityID.KICK, ability);
        Enemy boss = Spawn(EnemyType.BEAR_BOSS, 0, 1.2f);
        // Index 1 fires the second slot; after 0.1 s its fill must be 0.1 / cooldown, for example
        // 0.05 for HEAD_BUTT's 2 s, to two places.
        game.Do("call GameplayManager SetPlayerAbility 1", "wait 0.1");
        Assert.Equal(0.1f / cooldown, Get<Image>("GameMenu.AbilitySlot2").fillAmount, 2);
        game.Do("wait 0.4");
        // At 0.5 s after use, only HEAD_BUTT has stunned the boss.
        Assert.Equal(ability == AbilityID.HEAD_BUTT, boss.IsStunned());
        // 3.5 s in all outlasts even STINKY_DIAPER's 3 s cooldown, so the slot must read full
        // again.
        game.Do("wait 3");
        Assert.Equal(healthAfter, Health(boss), 0);
        Assert.Equal(1, Get<Image>("GameMenu.AbilitySlot2").fillAmount);
    }

    [Fact]
    public void ATantrumFilledByKillsDoublesDamageHalvesHurtAndEnds()
    {
        using var game = new Session();
        Player baby = game.Round();
        LevelCamera camera = Globals.gameplayManager.levelCamera;
        // The button check runs before each kill, so it stays hidden through the tenth kill's
        // check; each kill adds a tenth to the bar.
        for (int kill = 1; kill <= 10; kill++)
        {
            Assert.False(Find("TantrumButton").activeSelf);
            Kill(Spawn(EnemyType.TEDDYBEAR, 0, 5));
            Assert.Equal(kill / 10f, Get<Image>("GameMenu.tantrumBar").fillAmount, 4);
        }
        Assert.True(Find("TantrumButton").activeSelf);

        game.Do("call GameplayManager StartTantrum", "wait 1");
        Assert.True(Globals.IsHavingTantrum);
        Assert.False(Find("TantrumButton").activeSelf);
        Assert.Same(Globals.gameplayManager.TantrumMusic, camera.music.clip);
        Enemy bear = Spawn(EnemyType.TEDDYBEAR, 0, 5);
        // During the tantrum a 5-point hit must leave the bear at 10 health.
        bear.ApplyDamage(5, Vector3.zero);
        Assert.Equal(10, Health(bear));
        baby.ApplyDamage(7);
        game.Do("call GameplayManager SetPlayerAbility 0", "wait 0.3");
        // After the baby takes 7 damage, the bar must read 0.97, and slot 1 must read full 0.3 s
        // after use.
        Assert.Equal(0.97f, Get<Image>("HealthBar.enemyHealth").fillAmount, 4);
        Assert.Equal(1, Get<Image>("GameMenu.AbilitySlot1").fillAmount);

        // Six seconds after the start the tantrum is over, the bar empty and the game music back.
        game.Do("wait 5");
        Assert.False(Globals.IsHavingTantrum);
        Assert.Equal(0, Get<Image>("GameMenu.tantrumBar").fillAmount);
        Assert.Same(camera.gameMusic, camera.music.clip);
        Kill(bear);
        // A kill after the tantrum fills the bar by a tenth again.
        Assert.Equal(0.1f, Get<Image>("GameMenu.tantrumBar").fillAmount, 4);
    }

    [Fact]
    public void CoinsPickedUpInARoundAreCountedAndAddedAtTheEnd()
    {
        using var game = new Session();
        Player baby = game.Round();
        Kill(Spawn(EnemyType.CLOWN_BOSS, 0, 3));
        // The wait gives the boss's coins time to appear; between two and three are expected.
        game.Do("wait 1.5");
        GameObject[] coins = Host.Scene.Where(g => g.name == "Coin(Clone)").ToArray();
        Assert.InRange(coins.Length, 2, 3);
        foreach (GameObject coin in coins)
        {
            baby.transform.position = coin.transform.position;
            game.Do("wait 0.04");
            // A destroyed Unity object compares as false, so this checks that the coin was picked
            // up.
            Assert.False(coin);
        }
        Assert.Equal(coins.Length.ToString(), Text("GameMenu.CoinText"));
        baby.ApplyDamage(100000);
        // Heavy damage ends the round, and the round's coins are added to the saved total, which
        // starts at zero on a fresh folder.
        Assert.Equal(coins.Length, PlayerData.NumberOfCoins);
    }

    [Fact]
    public void TheEndTalliesScoreBestAndCoinsAndFlagsNewAbilities()
    {
        using var game = new Session();
        Player baby = game.Round();
        for (int i = 0; i < 3; i++)
            Kill(Spawn(EnemyType.CLOWN_BOSS, 0, 5));
        baby.ApplyDamage(100000);
        game.Do("wait 4");
        Assert.True(Find("GameMenu.EndUI").activeSelf);
        Assert.Equal(0, Globals.NumEnemiesAlive);
        // Three boss kills must score 15, a new best on a fresh save, with PUNCH flagged as new.
        Assert.Equal("15", Text("GameMenu.EndScore"));
        Assert.True(Find("GameMenu.NewBest").activeSelf);
        Assert.True(Find("GameMenu.EndNewAbilities").activeSelf);
        Assert.Equal(new[] { AbilityID.PUNCH }, Globals.newAbilities);
        Assert.Equal(15, PlayerData.EndlessHighScore);

        game.Do("call GameplayManager EndGameBackToMainMenu");
        baby = game.Round();
        Kill(Spawn(EnemyType.CLOWN, 0, 5));
        baby.ApplyDamage(100000);
        game.Do("wait 4");
        // One plain clown scores 1, below the best of 15, so no new best, no new abilities and the
        // saved best stays 15.
        Assert.Equal("1", Text("GameMenu.EndScore"));
        Assert.Equal("Best: 15", Text("GameMenu.EndBest"));
        Assert.False(Find("GameMenu.NewBest").activeSelf);
        Assert.False(Find("GameMenu.EndNewAbilities").activeSelf);
        Assert.Equal(15, PlayerData.EndlessHighScore);
    }

    [Fact]
    public void LeavingFromThePauseMenuMidTantrumRestoresTimeAndEndsTheTantrum()
    {
        using var game = new Session();
        game.Round();
        // The tantrum starts, then Escape is pressed and the round is left from there; afterwards
        // time must run at normal speed, the tantrum be off and the level container emptied.
        game.Do("call GameplayManager StartTantrum", "key Escape", "call GameplayManager BackToMainMenu", "call PauseMenu SetActive false");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Globals.IsHavingTantrum);
        Assert.True(Find("MainMenu").activeSelf);
        Assert.Equal(0, Find("LevelContainer").transform.childCount);
    }
}
