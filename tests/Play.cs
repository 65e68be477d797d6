using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh (new scenes, assets and save folder) and drives it with the start's commands.
public abstract class Play
{
    /// <summary>
    /// A unique temporary folder per test, so save files never carry between tests.
    /// </summary>
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Program.Start(SaveFolder);
        // Set after Program.Start, so these static values are the ones every test runs with.
        SoulHarvester.essenceRequired = 10;
        SoulHarvester.sizeScaler = 1;
    }

    /// <summary>
    /// Runs each command in turn and joins whatever each one printed.
    /// </summary>
    protected static string Do(params string[] lines) => string.Concat(lines.Select(Program.Command));

    protected static string Screen() => Do("show");

    // Start from the menu into the arena, then hold the waves so that only the test's enemies are there.
    protected static void Arena(bool waves = false)
    {
        // Seed 1 keeps random rolls repeatable. The first 1.2 s waits out the menu fade-in, the
        // second the scene load.
        Do("seed 1", "wait 1.2", "click Start", "wait 1.2");
        if (!waves)
        {
            // Stopping the coroutines halts wave spawning. Enemies already spawned are destroyed,
            // and the wait lets the destroys take effect.
            EnemyManager.instance.StopAllCoroutines();
            foreach (Enemy enemy in All<Enemy>())
            {
                UnityEngine.Object.Destroy(enemy.gameObject);
            }
            Do("wait 0.1");
        }
    }

    /// <summary>
    /// Scans every object on each call. One throws when there is no match.
    /// </summary>
    protected static T[] All<T>() => Engine.Objects().SelectMany(go => go.GetComponents<T>()).ToArray();

    protected static T One<T>() => All<T>().First();

    /// <summary>
    /// Looked up each time, so after a restart or death it reflects the current objects.
    /// </summary>
    protected static Player ThePlayer => One<Player>();

    protected static GameObject Spawn(GameObject prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    // A dropped item put at the player: the pickup path a player takes.
    protected static void Give(string item, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Vector3 at = ThePlayer.transform.position;
            // Dropped right on the player, so 0.1 s is enough for pickup, unlike the five-second
            // wait of a distant drop.
            Spawn(GameAssets.ItemPickupPrefab, at.x, at.y).GetComponent<ItemPickup>().AssignItem(GameAssets.Items[item]);
            Do("wait 0.1");
        }
    }
}
