/*
 * Checks numeric game rules directly: experience carrying over levels and its cap, ability unlock
 * levels and level factors, free-gift waits, coin rolls above 100 and enemy spawn proportions.
 * Random outcomes are judged over many tries with the fixed seed that Session sets.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class RuleTests
{
    [Fact]
    public void ExperienceCarriesAcrossSeveralLevelsAndStopsAtTheTop()
    {
        using var game = new Session();
        // Starting at level 1, 251 XP fills level 1 (100) and level 2 (141), leaving 10 of level
        // 3's 198; the new level is saved under the Level preference.
        LevelSystem.AddXP(100 + 141 + 10);
        Assert.Equal(3, LevelSystem.GetLevel());
        Assert.Equal(10, LevelSystem.GetCurrentLevelXP());
        Assert.Equal(198, LevelSystem.GetCurrentLevelMaxXP());
        Assert.True(LevelSystem.CheckForLevelUp());
        Assert.Equal(3, PlayerPrefs.GetInt("Level", 0));

        // From level 24, any amount of XP stops at level 25 with 0 XP, and further XP is not kept.
        LevelSystem.InitLevelSystem(24, 0);
        LevelSystem.AddXP(1000000);
        Assert.Equal(25, LevelSystem.GetLevel());
        Assert.Equal(0, LevelSystem.GetCurrentLevelXP());
        LevelSystem.AddXP(5);
        Assert.Equal(0, LevelSystem.GetCurrentLevelXP());
    }

    [Fact]
    public void AbilitiesLevelOnTheirScheduleAndCountAsNewOnceBetweenTwoLevels()
    {
        // No Session is opened: only LevelSystem's static functions run.
        LevelSystem.InitLevelSystem(1, 0);
        Assert.Equal(4, LevelSystem.GetAbilityLevel(AbilityID.PUNCH, 10));
        Assert.Equal(0, LevelSystem.GetAbilityLevel(AbilityID.DIAPER_SMASH, 2));
        Assert.Equal(5, LevelSystem.GetAbilityLevel(AbilityID.STINKY_DIAPER, 25));
        // Between levels 1 and 5 three abilities count as new, between 13 and 14 two, and between
        // a level and itself none.
        Assert.Equal(new[] { AbilityID.PUNCH, AbilityID.KICK, AbilityID.DIAPER_SMASH }, LevelSystem.GetNewAbilities(1, 5));
        Assert.Equal(new[] { AbilityID.HEAD_BUTT, AbilityID.STINKY_DIAPER }, LevelSystem.GetNewAbilities(13, 14));
        Assert.Empty(LevelSystem.GetNewAbilities(2, 2));
        LevelSystem.InitLevelSystem(25, 0);
        Assert.Equal(1.6f, LevelSystem.GetKickAttackFactor());
        Assert.Equal(13, LevelSystem.GetTantrumTimeFactor());
    }

    [Fact]
    public void EachFreeGiftWaitsLongerUpToSixHours()
    {
        using var game = new Session();
        var manager = Get<FreeGiftManager>("FreeGift");
        // The eleventh call repeats 360, showing the wait stays at six hours.
        foreach (int minutes in new[] { 5, 10, 20, 30, 60, 120, 180, 240, 300, 360, 360 })
        {
            long before = DateTime.Now.Ticks;
            manager.GetNextFreeGiftTime();
            // The saved tick count must lie between the wait and the wait plus one second after
            // the time taken before the call.
            Assert.InRange(long.Parse(PlayerData.FreeGiftNextTicks) - before, minutes * TimeSpan.TicksPerMinute, (minutes * 60 + 1) * TimeSpan.TicksPerSecond);
        }
    }

    [Fact]
    public void ACoinChanceOverAHundredRollsOnceForEachHundred()
    {
        using var game = new Session();
        game.Round();
        // Twenty bears with a coin chance of 250 must each drop two or three coins, and both
        // counts must occur.
        var drops = Enumerable.Range(0, 20).Select(_ =>
        {
            int before = Host.Scene.Count(g => g.name == "Coin(Clone)");
            Enemy bear = Spawn(EnemyType.TEDDYBEAR, 0, 5);
            bear.SpawnCoinChance = 250;
            Kill(bear);
            return Host.Scene.Count(g => g.name == "Coin(Clone)") - before;
        }).ToArray();
        Assert.All(drops, drop => Assert.InRange(drop, 2, 3));
        Assert.Contains(2, drops);
        Assert.Contains(3, drops);
    }

    [Fact]
    public void EnemiesAreSpawnedInProportionToTheirChances()
    {
        using var game = new Session();
        game.Round();
        EnemySpawner spawner = Globals.gameplayManager.level.enemySpawners[1];
        var counts = new int[6];
        for (int i = 0; i < 1100; i++)
        {
            spawner.SpawnRandomEnemy();
            // The last spawned enemy's type indexes the count array, covering types 0 to 5.
            counts[(int)Host.Scene.Last(g => g.GetComponent<Enemy>() != null).GetComponent<Enemy>().type]++;
        }
        // Each type must land within 30% of its share of 1100 spawns; for example, type 3 must
        // fall between 35 and 65.
        int[] expected = { 500, 300, 200, 50, 30, 20 };
        for (int type = 0; type < 6; type++)
            Assert.InRange(counts[type], expected[type] * 0.7, expected[type] * 1.3);
    }
}
