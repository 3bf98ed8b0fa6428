/*
 * Checks enemies in play through Session: each test opens its own session, starts a round to get
 * the baby, spawns enemies at given spots and advances time with wait commands or Host.Step before
 * asserting on health bars, positions, counters and the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

public class EnemyTests
{
    [Theory]
    [InlineData(EnemyType.TEDDYBEAR)]
    [InlineData(EnemyType.UNICORN)]
    [InlineData(EnemyType.CLOWN)]
    public void EachFamilyRunsAtTheBabyAndHurtsIt(EnemyType type)
    {
        using var game = new Session();
        Player baby = game.Round();
        Enemy enemy = Spawn(type, 0, 8);
        float highest = 0;
        // 250 frames of 0.02 s make 5 s of play for the enemy spawned at 0, 8.
        for (int frame = 0; frame < 250; frame++)
        {
            game.Do("wait 0.02");
            highest = Math.Max(highest, baby.transform.position.y);
        }
        Assert.InRange(Get<Image>("HealthBar.enemyHealth").fillAmount, 0, 0.99f);
        // The highest y over all frames is compared, so only a clown may lift the baby above 0.5,
        // even briefly, and the other two never may.
        Assert.Equal(type == EnemyType.CLOWN, highest > 0.5f);
        Assert.True(enemy);
    }

    [Fact]
    public void AStunnedEnemyHoldsStillUntilTheStunRunsOut()
    {
        using var game = new Session();
        game.Round();
        Enemy bear = Spawn(EnemyType.TEDDYBEAR, 0, 8);
        game.Do("wait 0.5");
        bear.Stun(1);
        Vector3 held = bear.transform.position;
        // 0.9 s after Stun(1) the position must be exactly unchanged; 0.5 s later, 1.4 s after the
        // stun, the bear must have moved more than 0.5 toward lower z.
        game.Do("wait 0.9");
        Assert.Equal(held, bear.transform.position);
        game.Do("wait 0.5");
        Assert.True(bear.transform.position.z < held.z - 0.5f);
    }

    [Fact]
    public void ABossKillCountsFiveForScoreAndChallengesAndDropsCoins()
    {
        using var game = new Session();
        game.Do("wait 5");
        LevelSystem.InitLevelSystem(10, 0);
        PlayerData.Level = 10;
        PlayerData.Challenge2EnemyType = (int)EnemyType.UNICORN;
        PlayerData.Challenge1MaxCount = PlayerData.Challenge2MaxCount = 25;
        game.Round();
        Enemy boss = Spawn(EnemyType.UNICORN_BOSS, 0, 5);
        Kill(boss);
        game.Do("wait 0.1");
        Assert.Equal("5", Text("GameMenu.ScoreText"));
        Assert.Equal(5, PlayerData.Challenge1CurrentCount);
        Assert.Equal(5, PlayerData.Challenge2CurrentCount);
        // The five counts of the boss also reach the experience, five times the base enemy amount.
        Assert.Equal(LevelSystem.GetBaseEnemyXP() * 5, LevelSystem.GetCurrentLevelXP());
        Assert.InRange(Host.Scene.Count(g => g.name == "Coin(Clone)"), 2, 3);
        Assert.Equal(0, Globals.NumEnemiesAlive);
        game.Do("wait 3");
        Assert.False(boss);
    }

    [Fact]
    public void DamageOverTimeIsDealtWholeWhateverTheFrames()
    {
        using var game = new Session();
        game.Round();
        Enemy bear = Spawn(EnemyType.TEDDYBEAR, 0, 20);
        bear.ApplyDOT(10, 0.5f);
        // Four 0.25 s steps make 1 s, and health must land on 15 to three decimal places.
        for (int frame = 0; frame < 4; frame++)
            Host.Step(0.25f);
        Assert.Equal(15, Health(bear), 3);
    }
}
