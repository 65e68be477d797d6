using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameAssets;

public class EnemyJobs : Play
{
    private static Enemy Foe(GameObject prefab, float x, float y) => Spawn(prefab, x, y).GetComponent<Enemy>();

    private static void Die(Enemy e) => e.TakeDamage(1e5f, Color.white);

    private static int Sounds(string clip) => GameManager.instance.audioSource.played.Count(c => c.name == clip);

    // Degrees mod 72
    private static float Angle(Component shot)
    {
        Vector3 d = shot.transform.rotation * Vector3.up;
        return (System.MathF.Atan2(-d.x, d.y) * Mathf.Rad2Deg + 360) % 72;
    }

    private static void Kill(int kills)
    {
        foreach (Enemy e in All<Enemy>().Where(e => !e.dead))
        {
            Die(e);
            kills--;
        }
        for (; kills > 0; kills--)
        {
            EnemyManager.instance.EnemyKilled();
        }
    }

    [Fact]
    public void W1_WavesSpawnAroundPlayerThenDropAndGrow()
    {
        Arena(waves: true);
        Do("down d", "wait 0.2", "up d", "seed 6");
        Kill(0);
        var seen = All<Enemy>().ToList();
        var times = new List<float>();
        for (int f = 0; f < 900 && All<ItemPickup>().Length == 0; f++)
        {
            Do("wait 0.0167");
            foreach (Enemy e in All<Enemy>().Except(seen).ToList())
            {
                seen.Add(e);
                times.Add(Time.time);
                Vector3 at = e.transform.position;
                Assert.Equal(12f, (at - ThePlayer.transform.position).magnitude, 2);
                Assert.Null(Physics2D.OverlapCircle(at, 2, LayerMask.GetMask("Obstacle")));
                Do("wait 0.0167");
                Die(e);
            }
        }
        Assert.Equal(4, times.Count);
        Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), d => Assert.InRange(d, 1.83f, 1.87f));
        Assert.Contains(All<ItemPickup>(), p => p.transform.position == ThePlayer.transform.position + new Vector3(0, -1.5f));
        Assert.Contains("wave: 1", Do("wait 3.9", "show"));
        Assert.Contains("text Wave: \"wave: 2\"", Do("wait 0.2", "show"));
        Assert.Single(All<Enemy>());
        int items = All<ItemPickup>().Length;
        Kill(5);
        Assert.Equal(items, All<ItemPickup>().Length);
        Kill(1);
        Assert.Equal(items + 1, All<ItemPickup>().Length);
    }

    [Fact]
    public void W1_EnemiesSpawnInsideTheWallRingWhenThePlayerStandsAtIt()
    {
        Arena(waves: true);
        Do("seed 2", "down d", "wait 6");
        for (int i = 0; i < 20; i++)
        {
            Do("wait 1");
            Assert.All(All<Enemy>(), e => Assert.True(e.transform.position.magnitude < Numbers.ArenaRadius));
        }
    }

    [Fact]
    public void W2_BossEveryFifthWaveThenArrowToLastEnemies()
    {
        Arena(waves: true);
        foreach (int n in new[] { 5, 6, 10, 15 })
        {
            Kill(n);
            Do("wait 4.1");
        }
        SpinnyBoss boss = One<SpinnyBoss>();
        Assert.Equal(5, boss.GetLevel());
        Assert.Equal(1.2f, SoulHarvester.sizeScaler, 3);
        Do("wait 0.7");
        Assert.Equal(5.625f, Camera.main.orthographicSize, 3);
        Die(boss);
        Kill(20);
        Do("wait 4.1");
        Enemy last = One<Enemy>();
        Assert.Equal(6, last.GetLevel());
        Transform arrow = One<PointToLastEnemies>().transform;
        for (int i = 0; i < 20; i++)
        {
            Assert.False(arrow.gameObject.activeSelf);
            EnemyManager.instance.EnemyKilled();
        }
        Assert.Contains("Arrow at", Do("wait 0.05", "show"));
        Vector3 p = ThePlayer.transform.position;
        Assert.Equal((last.transform.position - p).normalized, (arrow.GetChild(0).position - p).normalized);
        Assert.DoesNotContain("Arrow at", Do("wait 0.5", "show"));
        Assert.Contains("Melee(Clone) at", Screen());
    }

    [Fact]
    public void W4_MeleeChasesAndHitsAtItsRate()
    {
        Arena();
        Player player = ThePlayer;
        Spawn(MeleePrefab, 3, 0);
        var hits = new List<float>();
        float health = player.CurrentHealth;
        for (int i = 0; i < 150; i++)
        {
            Do("wait 0.0167");
            if (player.CurrentHealth < health)
            {
                Assert.Equal(6f, health - player.CurrentHealth, 3);
                hits.Add(Time.time);
            }
            health = player.CurrentHealth;
        }
        Assert.Equal(2, hits.Count);
        Assert.InRange(hits[1] - hits[0], 0.82f, 0.86f);
        Assert.Contains($"bar HealthBar: {health}/100", Screen());
        Enemy slow = Foe(MeleePrefab, 0, 10), fast = Foe(MeleePrefab, 0, -10);
        Do("wait 0.35");
        fast.SetLevel(5);
        Do("wait 0.5");
        Assert.Equal(1.3f, 10 - slow.transform.position.y, 1);
        Assert.Equal(2.5f, 10 + fast.transform.position.y, 1);
    }

    [Fact]
    public void W5_RangedFiresOnlyInRangeAndSight()
    {
        Arena();
        Do("down a", "down s", "wait 1.7", "up a", "wait 0.4", "up s");
        Enemy ranged = Foe(RangedPrefab, -12, -6);
        Do("wait 1");
        Assert.Equal(0, Sounds("attack"));
        Do("down w", "wait 0.6", "up w", "wait 1.4");
        Assert.True(Sounds("attack") > 1);
        Assert.True(ThePlayer.CurrentHealth < 100);
        Vector3 mid = (ranged.transform.position + ThePlayer.transform.position) / 2;
        GameObject wall = Builder.Make("Pillar", null, mid.x, mid.y, "Obstacle");
        wall.Circle(1);
        int seen = Sounds("attack");
        Do("wait 3");
        Assert.Equal(seen, Sounds("attack"));
        Object.Destroy(wall);
        Die(ranged);
        int shots = Sounds("attack");
        Vector3 p = ThePlayer.transform.position;
        Spawn(ImpPrefab, p.x + 5, p.y + 3);
        Do("wait 0.7");
        Assert.Equal(shots, Sounds("attack"));
        Do("wait 0.6");
        Assert.Equal(shots + 1, Sounds("attack"));
    }

    [Fact]
    public void W6_SpreadFiresStarsAndTeleports()
    {
        Arena();
        Do("down a", "down s", "wait 1.13", "up a", "up s", "seed 9");
        Vector3 p = ThePlayer.transform.position + new Vector3(0, 5);
        Enemy spread = Foe(SpreadPrefab, p.x, p.y);
        Do("wait 0.05");
        Projectile[] shots = All<Projectile>();
        Assert.Equal(5, shots.Select(s => Mathf.RoundToInt((s.transform.rotation * Vector3.up).x * 10)).Distinct().Count());
        Assert.All(shots, s => Assert.True(Angle(s) < 0.1f || Angle(s) > 71.9f));
        Do("wait 1");
        Assert.Equal(10, All<Projectile>().Length);
        Do("wait 2.8");
        Assert.Equal(p, spread.transform.position);
        Do("wait 0.2");
        Vector3 at = spread.transform.position;
        Assert.Equal(7f, (at - ThePlayer.transform.position).magnitude, 2);
        Assert.Null(Physics2D.OverlapCircle(at, 2, LayerMask.GetMask("Obstacle")));
        Vector3 c = ThePlayer.transform.position;
        for (int i = 0; i < 12; i++)
        {
            Builder.Make("Pillar", null, c.x + 7 * System.MathF.Cos(i * System.MathF.PI / 6), c.y + 7 * System.MathF.Sin(i * System.MathF.PI / 6), "Obstacle").Circle(1);
        }
        Assert.True(System.Threading.Tasks.Task.Run(() => Do("wait 4.5")).Wait(20000));
    }

    [Fact]
    public void W7_SpinnyBossFiresRotatingStarAndDropsBossItem()
    {
        Arena();
        Enemy boss = Foe(BossPrefab, 0, 5);
        Do("wait 0.02");
        Projectile[] first = All<Projectile>();
        Assert.Equal(5, first.Length);
        Assert.All(first, s => Assert.True(Angle(s) < 0.1f || Angle(s) > 71.9f));
        Do("wait 0.84");
        Projectile[] second = All<Projectile>().Except(first).ToArray();
        Assert.Equal(5, second.Length);
        float turn = Angle(second[0]);
        Assert.InRange(turn, 1f, 71f);
        Assert.All(second, s => Assert.Equal(turn, Angle(s), 1));
        Vector3 at = boss.transform.position;
        Die(boss);
        ItemPickup drop = One<ItemPickup>();
        Assert.Equal(at, drop.transform.position);
        Assert.Contains(drop.GetItem(), GameManager.instance.dropHandler.bossDrops);
        Do("wait 0.02");
        Assert.False(boss);
    }

    [Fact]
    public void W8_EnemyDeathSoundBloodXpAndStaggeredBar()
    {
        Arena();
        Enemy e = Foe(MeleePrefab, 0, 8);
        Do("wait 0.1");
        e.TakeDamage(10, Color.white);
        UnityEngine.UI.Slider[] bars = e.GetComponentsInChildren<UnityEngine.UI.Slider>();
        Assert.Contains("bar Melee(Clone)/Health: 25/35", Do("wait 0.5", "show"));
        Assert.InRange(bars[1].value, 26f, 34f);
        Assert.Equal(e.transform.position + new Vector3(0, 0.8f), bars[0].transform.parent.position);
        Do("wait 1");
        Assert.InRange(bars[1].value, 24.8f, 25f);
        Vector3 at = e.transform.position;
        Die(e);
        Assert.Equal(1, Sounds("death"));
        Assert.Equal(at + new Vector3(0, 0, -3), Engine.FindActive("Blood(Clone)").transform.position);
        string screen = Do("wait 0.02", "show");
        Assert.False(e);
        Assert.Contains("bar XPBar: 5.2/10", screen);
        Assert.Contains("text Essence: \"5\"", screen);
    }

    [Fact]
    public void W9_ChainBurnAndSlow()
    {
        Arena();
        Give("Blood Lightning", 5);
        Enemy[] near = { Foe(RangedPrefab, 3, 0), Foe(RangedPrefab, 3, 2), Foe(RangedPrefab, 4.5f, 1) };
        Do("aim 3 0", "wait 0.1", "press mouse0", "wait 0.4");
        Assert.Equal(new[] { 15f, 22f, 22f }, near.Select(e => e.CurrentHealth));
        Die(near[0]);
        Die(near[2]);
        Enemy m = Foe(MeleePrefab, 0, 12);
        Do("wait 0.1");
        m.SetLevel(5);
        m.GetComponent<StatusEffectManager>().ApplySlow(2);
        Assert.Equal((3f, 1.2f, Color.blue), (m.Speed, m.weapon.FireRate, m.GetComponent<SpriteRenderer>().color));
        Do("wait 2.02");
        Assert.Equal((5f, 2f, Color.white), (m.Speed, m.weapon.FireRate, m.GetComponent<SpriteRenderer>().color));
        m.GetComponent<StatusEffectManager>().ApplySlow(1);
        Do("wait 0.5");
        m.GetComponent<StatusEffectManager>().ApplySlow(1);
        Do("wait 2");
        Assert.Equal((5f, 2f), (m.Speed, m.weapon.FireRate));
        Die(m);
        Enemy e = near[1];
        e.GetComponent<StatusEffectManager>().ApplyBurnDamage(1);
        e.GetComponent<StatusEffectManager>().ApplyBurnDamage(1);
        Assert.Equal(21f, e.CurrentHealth);
        Do("wait 1.02");
        Assert.Equal(19f, e.CurrentHealth);
        Do("wait 9");
        Assert.Equal(1f, e.CurrentHealth);
        Assert.NotNull(e.GetComponentInChildren<ParticleSystem>());
        Do("wait 1");
        Assert.Null(e.GetComponentInChildren<ParticleSystem>());
        Assert.Equal(1f, e.CurrentHealth);
    }

    [Fact]
    public void I3_MineExplodesOnTouchAndSetsOffMines()
    {
        Arena();
        SigilOfLight first = Spawn(HolyMinePrefab, 5, 0).GetComponent<SigilOfLight>(), second = Spawn(HolyMinePrefab, 5, 3).GetComponent<SigilOfLight>();
        first.AssignDamage(10);
        second.AssignDamage(10);
        Enemy a = Foe(RangedPrefab, 5.8f, 0), b = Foe(RangedPrefab, 4, 5);
        Do("wait 0.15");
        Assert.True(first);
        for (int i = 0; i < 10 && a.CurrentHealth == 25; i++)
        {
            Do("wait 0.0167");
        }
        Assert.False(first);
        Assert.Equal(15f, a.CurrentHealth);
        Assert.False(a.GetComponent<Pathfinding.AIPath>().enabled);
        Assert.True(a.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(second);
        Assert.Equal(25f, b.CurrentHealth);
        Do("wait 0.25");
        Assert.False(second);
        Assert.Equal(15f, b.CurrentHealth);
        Spawn(HolyMinePrefab, -5, 0).GetComponent<SigilOfLight>().AssignDamage(10);
        Enemy[] both = { Foe(RangedPrefab, -5.5f, 0), Foe(RangedPrefab, -4.5f, 0) };
        Do("wait 0.3");
        Assert.All(both, e => Assert.Equal(15f, e.CurrentHealth));
    }

    [Fact]
    public void I4_SeekerHomesOnNearestAndPiercingShotPassesThrough()
    {
        Arena();
        Give("Seekers");
        Enemy far = Foe(RangedPrefab, -5, -4), near = Foe(RangedPrefab, 3, 0);
        Do("aim 3 0", "wait 0.1", "seed 3", "down mouse0");
        for (int i = 0; i < 60 && All<HomingProjectile>().Length == 0; i++)
        {
            Do("wait 0.0167");
        }
        Do("up mouse0");
        Assert.Equal(5f, near.CurrentHealth);
        Do("wait 0.5");
        Assert.False(near);
        Assert.Equal(25f, far.CurrentHealth);
        Give("Radiant Shot");
        Enemy[] line = { Foe(RangedPrefab, 3, 0), Foe(RangedPrefab, 5, 0) };
        Do("aim 10 0", "wait 0.1");
        ThePlayer.GetComponentInChildren<RadiantShot>().ShootShot(ThePlayer.gameObject);
        Do("wait 0.4");
        Assert.All(line, e => Assert.Equal(15f, e.CurrentHealth));
        Assert.True(One<PiercingProjectile>().transform.position.x > 6);
    }

    [Fact]
    public void SpawnTablePicksTypesByWeight()
    {
        Arena();
        EnemyManager manager = EnemyManager.instance;
        MethodInfo create = typeof(EnemyManager).GetMethod("CreateEnemy", BindingFlags.NonPublic | BindingFlags.Instance);
        Dictionary<string, int> Spawned(int max, int[] weights)
        {
            Enemy[] before = All<Enemy>();
            manager.Set(("enemySpawnValueMax", max), ("enemySpawnWeight", weights), ("enemiesInWave", 999), ("maxEnemies", 999));
            for (int i = 0; i < 100; i++)
            {
                create.Invoke(manager, null);
            }
            return All<Enemy>().Except(before).GroupBy(e => e.GetType().Name).ToDictionary(g => g.Key, g => g.Count());
        }
        int[] early = Numbers.SpawnWeights.ToArray();
        var wave1 = Spawned(60, early);
        Assert.Equal(new[] { "MeleeEnemy", "RangedEnemy" }, wave1.Keys.OrderBy(k => k));
        Assert.InRange(wave1["MeleeEnemy"], 55, 80);
        Assert.Equal(new[] { "Imp", "MeleeEnemy", "RangedEnemy" }, Spawned(80, early).Keys.OrderBy(k => k));
        var wave16 = Spawned(101, early);
        Assert.Equal(4, wave16.Count);
        Assert.InRange(wave16["MeleeEnemy"], 30, 50);
        Assert.All(Spawned(101, Numbers.LateSpawnWeights.ToArray()).Values, n => Assert.InRange(n, 15, 35));
    }
}
