using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start runs it: the example's scene on a save folder of its own, its first frame
/// run, and commands typed as a person would type them.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string Folder;
    readonly bool ownsFolder;

    /// <summary>
    /// A fresh install, or a restart on the save folder of an earlier session.
    /// </summary>
    public Session(string folder = null, int seed = 1)
    {
        ownsFolder = folder == null;
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        Scene.Build();
        Host.Step(Commands.Frame);
    }

    public void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Execute(command);
    }

    /// <summary>
    /// A round started from the main menu by a player who has done the tutorial, in which only the
    /// test's own enemies appear.
    /// </summary>
    public Player Round(AbilityID first = AbilityID.PUNCH, AbilityID second = AbilityID.KICK)
    {
        PlayerData.GameTutorial = 1;
        PlayerData.Slot1Ability = first;
        PlayerData.Slot2Ability = second;
        Globals.MaxEnemies = 0;
        Do("wait 5", "call MainMenu Play", "wait 1");
        return Globals.gameplayManager.player;
    }

    public static Enemy Spawn(EnemyType type, float x, float z)
    {
        Globals.gameplayManager.level.enemySpawners[0].SpawnEnemy(type);
        var enemy = Host.Scene.Last(g => g.GetComponent<Enemy>() != null).GetComponent<Enemy>();
        enemy.transform.position = new Vector3(x, 0, z);
        return enemy;
    }

    public static float Health(Enemy enemy) => (float)typeof(Enemy).GetField("Health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy);

    public static void Kill(Enemy enemy) => enemy.ApplyDamage(100000, Vector3.up);

    public static string[] Worn(Transform baby) => Enumerable.Range(0, baby.childCount).Select(i => baby.GetChild(i).name).ToArray();

    public static GameObject Find(string name) => Host.Find(name);

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>
    /// No script threw while the session ran.
    /// </summary>
    public void Dispose()
    {
        if (ownsFolder)
            Directory.Delete(Folder, true);
        Assert.DoesNotContain(Host.Told, line => line.StartsWith("[exception]"));
    }
}
