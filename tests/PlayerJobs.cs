/*
 * Tests of the player's controls, combat, growth, defense and saving, run in the arena through
 * text commands. Each test enters the arena with waves held, adds melee or ranged enemies or item
 * pickups, then drives input with key, mouse and wait commands. It checks component state, the
 * rendered screen text and the save file. The expected numbers follow from the defaults the
 * fixture sets, such as essenceRequired = 10 and sizeScaler = 1.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PlayerJobs : Play
{
    /// <summary>
    /// Spawns a melee enemy and then advances the game 0.05 seconds before returning it, so callers
    /// get an enemy that has already run through that step.
    /// </summary>
    private static Enemy Melee(float x, float y)
    {
        Enemy enemy = Spawn(GameAssets.MeleePrefab, x, y).GetComponent<Enemy>();
        Do("wait 0.05");
        return enemy;
    }

    [Fact]
    public void P1_MoveWithWasdAndCameraFollows()
    {
        Arena();
        Player p = ThePlayer;
        Do("down d", "wait 1");
        Assert.Equal("Moving", p.GetComponent<Animator>().state);
        Do("up d", "down s", "wait 0.5", "up s", "wait 0.1");
        Assert.Equal("Idle", p.GetComponent<Animator>().state);
        Vector3 at = p.transform.position, cam = Camera.main.transform.position;
        // Both ranges match a move speed of 5: 1 second on d gives x ≈ 5, and 0.5 second on s
        // gives y ≈ -2.5.
        Assert.InRange(at.x, 4.95f, 5.05f);
        Assert.InRange(at.y, -2.55f, -2.45f);
        // The camera copies the player's x and y exactly but keeps its own z of -10.
        Assert.Equal(new Vector3(at.x, at.y, -10), cam);
    }

    [Fact]
    public void P2_HoldMouseFiresAtFireRateTowardMouseNotInMenus()
    {
        Arena();
        var played = GameManager.instance.audioSource.played;
        Do("aim 5 0", "wait 0.05", "down mouse0", "wait 1.2", "up mouse0");
        // At the default fire rate of 2, holding for 1.2 seconds fires at 0, 0.5 and 1.0 seconds,
        // which makes three shots.
        Assert.Equal(3, played.Count(c => c == GameAssets.Shot));
        Assert.Equal(3, All<Projectile>().Length);
        Assert.All(All<Projectile>(), s => Assert.True(s.transform.position.x > 1 && Mathf.Abs(s.transform.position.y) < 0.01f));
        // Each menu key opens and then closes its menu, and firing while a menu is open must add
        // no shots to the count of three.
        foreach (string menu in new[] { "tab", "escape" })
        {
            Do("press " + menu, "down mouse0", "wait 0.5", "up mouse0", "press " + menu);
        }
        Assert.Equal(3, played.Count(c => c == GameAssets.Shot));
    }

    [Fact]
    public void P3_HitDamagesKnocksBackStunsAndCritsDouble()
    {
        Arena();
        Enemy e = Melee(3, 0);
        Do("aim 3 0", "wait 0.05", "press mouse0");
        // Polls in 0.01-second steps, at most 30 times, until the hit lands, so the stun can still
        // be seen before it ends 0.1 seconds later.
        for (int i = 0; i < 30 && e.CurrentHealth >= 35; i++)
        {
            Do("wait 0.01");
        }
        // The enemy starts at 35 health, so one normal shot deals 10.
        Assert.Equal(25, e.CurrentHealth);
        Assert.False(e.GetComponent<Pathfinding.AIPath>().enabled);
        Assert.True(e.GetComponent<Rigidbody2D>().velocity.x > 1);
        Assert.Contains("text Number: \"10\"", Screen());
        Assert.Contains(All<ParticleSystem>(), ps => ps.gameObject.name.StartsWith("HitEffect"));
        Do("wait 0.1");
        Assert.True(e.GetComponent<Pathfinding.AIPath>().enabled);
        // With five Devil Horns the next shot crits: it is tinted red and deals double damage, 20,
        // taking 25 down to 5.
        Give("Devil Horn", 5);
        Do("press mouse0");
        Assert.Equal(Color.red, One<Projectile>().GetComponent<SpriteRenderer>().color);
        Do("wait 0.2");
        Assert.Equal(5, e.CurrentHealth, 3);
        Assert.Contains(All<TextMeshPro>(), t => t.text == "20" && t.fontStyle == (FontStyles.Bold | FontStyles.Italic));
    }

    [Fact]
    public void P4_ShotHitsGiveRadiance()
    {
        Arena();
        Melee(3, 0);
        Do("aim 3 0", "wait 0.05", "down mouse0", "wait 0.7", "up mouse0", "wait 0.2");
        // Two shots land in 0.7 seconds, at 0 and 0.5, which fits 3 radiance per hit.
        Assert.Equal(6, ThePlayer.Radiance);
        Assert.Contains("bar RadianceBar: 6/100", Screen());
    }

    [Fact]
    public void P5_SwingCostsRadianceAndHitsHard()
    {
        Arena();
        Enemy e = Melee(2.5f, 0);
        ThePlayer.GainRadiance(30);
        Do("aim 3 0", "wait 0.05", "press mouse1");
        Assert.Equal(2, One<Swing>().transform.localScale.x);
        // The swing costs 25 radiance (30 → 5) and deals 25 damage (35 → 10).
        Assert.Equal(10, e.CurrentHealth, 3);
        Assert.True(e.GetComponent<Rigidbody2D>().velocity.x > 15);
        Assert.Equal(5, ThePlayer.Radiance);
        // With only 5 radiance left, the second swing must not spawn and must not spend anything.
        Do("wait 0.3", "press mouse1");
        Assert.Empty(All<Swing>());
        Assert.Equal(5, ThePlayer.Radiance);
    }

    [Fact]
    public void P6_DashPushesPassesThroughAndCoolsDown()
    {
        Arena();
        Player p = ThePlayer;
        Collider2D col = p.GetComponent<Collider2D>();
        // Moving first and then stopping fixes a start x, with the enemy placed 2 units ahead on
        // the dash path.
        Do("down d", "wait 0.2", "up d", "wait 0.05");
        float x = p.transform.position.x;
        Melee(x + 2, 0);
        Do("press space");
        Assert.Equal(LayerMask.GetMask("Enemy", "Indestructible", "EnemyProjectile"), (int)col.excludeLayers);
        Do("wait 0.3");
        Assert.True(p.transform.position.x - x > 4);
        // Full health after passing the enemy shows that the dash's layer exclusion kept contact
        // damage away.
        Assert.Equal(100, p.CurrentHealth);
        Assert.Equal(0, (int)col.excludeLayers);
        Do("wait 1.5");
        Assert.Contains("bar DashBar: 1.7/3", Screen());
        // Pressing during the 3-second cooldown must not start a dash, so the exclusion mask stays
        // 0.
        Do("press space");
        Assert.Equal(0, (int)col.excludeLayers);
        Do("wait 1.6");
        Assert.DoesNotContain("DashBar", Screen());
        x = p.transform.position.x;
        Do("press space", "wait 0.3");
        Assert.True(p.transform.position.x - x > 4);
    }

    [Fact]
    public void P7_BerserkAtLevel10()
    {
        Arena();
        Player p = ThePlayer;
        Weapon w = p.weapon;
        // Each GainXp call can only be relied on to add one or more levels, so the loop repeats
        // until level 10.
        while (p.GetLevel() < 10)
        {
            p.GainXp(1000);
        }
        Do("wait 0.5");
        Assert.Contains("text NotifyText: \"Berserk State Unlocked\"", Screen());
        p.GainRadiance(100);
        float dmg = w.AttackDamage, rate = w.FireRate, def = p.Defense;
        ParticleSystem rage = All<ParticleSystem>().First(r => r.gameObject.name == "RageParticles");
        Do("press q");
        Assert.Equal(dmg * 1.4f, w.AttackDamage, 3);
        Assert.Equal(rate * 1.25f, w.FireRate, 3);
        Assert.Equal(def - 10, p.Defense);
        Assert.True(rage.isPlaying);
        Do("wait 0.5");
        // Berserk drains radiance while active, taking 100 down to between 90 and 95 in half a
        // second.
        Assert.InRange(p.Radiance, 90, 95);
        // Leaving so little radiance makes berserk end within the next second, and every stat must
        // then return exactly to its value before berserk.
        p.ConsumeRadiance(85);
        Do("wait 1");
        Assert.False(rage.isPlaying);
        Assert.Equal(dmg, w.AttackDamage, 3);
        Assert.Equal(rate, w.FireRate, 3);
        Assert.Equal(def, p.Defense);
    }

    [Fact]
    public void P8_KillsGiveXpAndLevels()
    {
        Arena();
        Melee(5, 5).TakeDamage(1000, Color.white);
        Melee(-5, 5).TakeDamage(1000, Color.white);
        Do("wait 0.1");
        Player p = ThePlayer;
        string screen = Screen();
        Assert.Contains("text Level: \"LvL. 2\"", screen);
        // Two kills carry 0.4 xp past the first level's need of 10, so each kill is worth 5.2; the
        // next level needs 17.5.
        Assert.Contains("bar XPBar: 0.4/17.5", screen);
        Assert.Matches("bar HealthBar: [0-9.]+/110", screen);
        Assert.Equal(110, p.MaxHealth);
        Assert.Equal(11, p.weapon.AttackDamage);
        Assert.Equal(5.5f, p.Speed, 3);
        Assert.Equal(2.4f, p.weapon.FireRate, 3);
        while (p.GetLevel() < 7)
        {
            p.GainXp(1000);
        }
        Assert.Equal(3f, p.weapon.FireRate, 3);
    }

    [Fact]
    public void P9_EnemyHitsDefenseRegenAndHealNumber()
    {
        Arena();
        Player p = ThePlayer;
        Give("Old Armor");
        Enemy e = Melee(1.2f, 0);
        // A melee hit of 6 is cut by 8% with Old Armor, so health becomes 94.48, and the bar
        // rounds this to one decimal.
        Assert.Equal(100 - 6 * 0.92f, p.CurrentHealth, 3);
        Assert.Contains("bar HealthBar: 94.5/100", Screen());
        Give("Leech");
        p.weapon.AttackDamage = 40;
        Do("aim 1.2 0", "wait 0.02", "press mouse0", "wait 0.1");
        // A destroyed Unity object compares as false, so this checks that the 40-damage shot
        // killed the enemy.
        Assert.False(e);
        // Leech heals 2 on the kill (94.48 → 96.48), and that heal is shown as a green number.
        Assert.Equal(96.48f, p.CurrentHealth, 3);
        Assert.Contains(All<TextMeshPro>(), t => t.text == "2" && t.color == Color.green);
        Do("wait 2");
        Assert.Equal(97.48f, p.CurrentHealth, 3);
        Assert.Contains("bar HealthBar: 97.5/100", Screen());
    }

    [Fact]
    public void P10_DeathRemovesPlayerShowsScreenSavesWave()
    {
        Arena();
        for (int i = 0; i < 5; i++)
        {
            Melee(5, i).TakeDamage(1000, Color.white);
        }
        // Five kills followed by 4.1 seconds is what this test needs for the save to record wave 2
        // as the highest.
        Do("wait 4.1");
        ThePlayer.CurrentHealth = 3;
        Melee(1.2f, 0);
        Do("wait 0.1");
        Assert.Empty(All<Player>());
        Assert.Contains("text DeathScreenTitle: \"You died\"", Screen());
        Assert.Contains("\"highestWave\":2", File.ReadAllText(Path.Combine(SaveFolder, "HighestWave.json")));
    }

    [Fact]
    public void P11_SpiritOrbGivesOvershieldThatTakesHits()
    {
        Arena();
        Player p = ThePlayer;
        Give("Spirit Barrier");
        Enemy e = Melee(3, 0);
        Do("aim 3 0", "wait 0.05", "press mouse0", "wait 0.3");
        e.TakeDamage(1000, Color.white);
        Do("wait 0.5");
        // The Spirit Barrier orb from the kill gives a 6.5 overshield.
        Assert.Equal(6.5f, p.GetOvershield().Barrier, 3);
        Assert.Contains("bar OvershieldBar: 6.5/100", Screen());
        Spawn(GameAssets.RangedPrefab, 6, 0);
        Do("wait 1");
        // Each ranged hit costs 4.8: the shield goes from 6.5 to 1.7, the next hit breaks it with
        // nothing spilling into health, and the third takes health to 95.2.
        Assert.Equal(1.7f, p.GetOvershield().Barrier, 3);
        Assert.Contains("bar OvershieldBar: 1.7/100", Screen());
        Do("wait 1");
        Assert.Null(p.GetOvershield());
        Assert.Equal(100, p.CurrentHealth);
        Do("wait 1");
        Assert.Equal(95.2f, p.CurrentHealth, 3);
    }

    [Fact]
    public void TakeDamage_DefenseCutsAndShieldTakesItInstead()
    {
        Arena();
        Player p = ThePlayer;
        p.Defense = 20;
        p.TakeDamage(10, Color.red);
        // Defense 20 cuts the 10 damage by 20%, to 8.
        Assert.Equal(92, p.CurrentHealth, 3);
        p.TryCreateOvershield(1);
        Do("wait 0.05");
        p.TakeDamage(10, Color.red);
        Assert.Equal(92, p.CurrentHealth, 3);
        // The shield absorbs the whole hit even past zero, leaving -2 and health unchanged, and it
        // is removed on the following step.
        Assert.Equal(-2, p.GetOvershield().Barrier, 3);
        Do("wait 0.05");
        Assert.Null(p.GetOvershield());
        p.TryCreateOvershield(500);
        // A request above the cap gives a shield of 100.
        Assert.Equal(100, p.GetOvershield().Barrier);
    }

    [Fact]
    public void Weapon_ClampsAndResetsOnRestart()
    {
        Arena();
        Weapon w = ThePlayer.weapon;
        w.FireRate = 50;
        w.Speed = 50;
        w.Size = 50;
        // Setters clamp FireRate to at most 12, Speed to at most 20 and Size to at most 4.5, and
        // all three to at least 1.
        Assert.Equal((12f, 20f, 4.5f), (w.FireRate, w.Speed, w.Size));
        w.FireRate = 0;
        w.Speed = 0;
        w.Size = 0;
        Assert.Equal((1f, 1f, 1f), (w.FireRate, w.Speed, w.Size));
        w.AttackDamage = 99;
        w.Knockback = 9;
        w.procChance.CritChance = 50;
        Do("wait 0.8", "press escape", "click Restart", "wait 1.1");
        // Restarting from the pause menu puts every weapon stat back to its default value.
        Assert.Equal((10f, 2f, 15f, 1f, 2f, 0f), (w.AttackDamage, w.FireRate, w.Speed, w.Size, w.Knockback, w.procChance.CritChance));
    }

    [Fact]
    public void ProcChance_CopyIsFullAndIndependent()
    {
        var old = new ProcChance();
        var props = typeof(ProcChance).GetProperties();
        for (int i = 0; i < props.Length; i++)
        {
            // Each property gets a distinct value, index + 1, boxed as int or float to match its
            // type, as reflection requires.
            props[i].SetValue(old, props[i].PropertyType == typeof(int) ? (object)(i + 1) : (float)(i + 1));
        }
        var copy = new ProcChance(old);
        Assert.All(props, pr => Assert.Equal(pr.GetValue(old), pr.GetValue(copy)));
        copy.ResetProcs();
        Assert.All(props.Where(pr => pr.Name != "SlowDuration"), pr => Assert.Equal(0f, System.Convert.ToSingle(pr.GetValue(copy))));
        // CritChance got 6 because it is the sixth property in reflection order, and the reset of
        // the copy must leave the original untouched.
        Assert.Equal(6f, old.CritChance);
    }

    [Fact]
    public void GainXp_CarriesOverAndNeedGrows()
    {
        Arena();
        Player p = ThePlayer;
        p.GainXp(25);
        Assert.Equal(2, p.GetLevel());
        Assert.Equal((15f, 17.5f), (UIManager.instance.expMeter.value, UIManager.instance.expMeter.maxValue));
        // 15 + 3 = 18 goes past 17.5, so the level rises with 0.5 carried over, and the next need
        // grows by 1.75× to 30.625.
        p.GainXp(3);
        Assert.Equal(3, p.GetLevel());
        Assert.Equal(30.625f, UIManager.instance.expMeter.maxValue, 3);
        Assert.Equal(0.5f, UIManager.instance.expMeter.value, 3);
    }
}
