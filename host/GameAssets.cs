/*
 * Builds every prefab, weapon and collectible asset into static fields in one pass of Load, which
 * Scenes.Load hands to Engine.Build; the scene builders then read these fields. The steps depend
 * on order. Shot prefabs come before the weapons that carry them. The explosion comes before the
 * mine that holds it. LoadItems runs before the chest prefab, because the chest takes the first of
 * RegularDrops. The enemies come last and reuse the damage text, the Flash material and the shot
 * prefabs. Items and Instances map each of the 18 display names to its Collectibles asset and to
 * the ItemInstance component on its prefab. BossDrops and RegularDrops split Items between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

// The project's prefabs and assets (weapons, the 18 collectibles), made once: they outlive scenes.
// Sprites and sound clips are blank placeholders that carry only a name.
public static class GameAssets
{
    /// <summary>
    /// These fields stay null until Load has run, so any scene builder that reads them must run
    /// after Engine.Build.
    /// </summary>
    public static GameObject DamageTextPrefab, PlayerShotPrefab, EnemyShotPrefab, BossShotPrefab, SwingPrefab, ItemPickupPrefab, ChestPrefab, ItemSlotPrefab;
    public static GameObject BloodPrefab, HitEffectPrefab, HolyMinePrefab, ExplosionPrefab, SpiritOrbPrefab, OvershieldPrefab, BurnPrefab, SlowedPrefab, ShockedPrefab;
    public static GameObject MeleePrefab, RangedPrefab, ImpPrefab, SpreadPrefab, BossPrefab;
    public static Weapon PlayerWeapon;
    /// <summary>
    /// Created when the type initializes, and handed as flashDamage to every enemy and to the
    /// player, so all of them share one material.
    /// </summary>
    public static Material Flash = new Material("Flash");
    /// <summary>
    /// These clips are also made at type initialization, before Load, so Load and the scene
    /// builders can pass them straight away.
    /// </summary>
    public static AudioClip Shot = Clip("shot"), Click = Clip("click"), Hit = Clip("hit"), Death = Clip("death");
    /// <summary>
    /// Keyed by the item's display name, such as "Black Book"; Instances uses the same keys for the
    /// component on that item's prefab.
    /// </summary>
    public static readonly Dictionary<string, Collectibles> Items = new Dictionary<string, Collectibles>();
    public static readonly Dictionary<string, ItemInstance> Instances = new Dictionary<string, ItemInstance>();
    /// <summary>
    /// BossDrops holds four fixed items, and RegularDrops holds the other 14 of the 18.
    /// </summary>
    public static Collectibles[] BossDrops, RegularDrops;

    public static void Load()
    {
        DamageTextPrefab = Prefab("DamageText");
        GameObject number = Make("Number", DamageTextPrefab.transform);
        number.AddComponent<TextMeshPro>();
        number.AddComponent<DestroyText>();
        // The number's single clip, Rise, is given Numbers.DamageTextTime (0.6 seconds) together
        // with DestroyThisGameObject.
        number.Animator("Rise", ("Rise", Numbers.DamageTextTime, "DestroyThisGameObject"));

        // Player and enemy shots differ only by layer, and Scenes' collision list decides what
        // each one meets: PlayerProjectile meets Enemy and Obstacle, while EnemyProjectile meets
        // Player and Obstacle.
        PlayerShotPrefab = Shot_<Projectile>("PlayerShot", "PlayerProjectile");
        PlayerShotPrefab.AddComponent<AddRadiance>();
        EnemyShotPrefab = Shot_<Projectile>("EnemyShot", "EnemyProjectile");
        BossShotPrefab = Shot_<Projectile>("BossShot", "EnemyProjectile");
        // Built after PlayerShotPrefab because the weapon keeps that prefab as its projectile.
        PlayerWeapon = Weapon_(Numbers.PlayerDamage, Numbers.PlayerFireRate, Numbers.PlayerShotSpeed, Numbers.PlayerKnockback, Numbers.PlayerShotLifetime, PlayerShotPrefab);

        // Put on the PlayerProjectile layer so the melee swing meets enemies and obstacles the
        // same way the player's shots do.
        SwingPrefab = Prefab("Swing", "PlayerProjectile");
        SwingPrefab.Sprite("swing");
        SwingPrefab.Circle(1f);
        SwingPrefab.Add<Swing>(("impactTextColor", Color.white), ("impactColor", Color.white), ("impactSound", Hit));

        HitEffectPrefab = Prefab("HitEffect");
        HitEffectPrefab.AddComponent<ParticleSystem>();
        BloodPrefab = Prefab("Blood");
        BloodPrefab.AddComponent<ParticleSystem>();
        BurnPrefab = Prefab("Burn");
        BurnPrefab.AddComponent<ParticleSystem>();
        SlowedPrefab = Prefab("Slowed");
        SlowedPrefab.AddComponent<ParticleSystem>();
        ShockedPrefab = Prefab("Shocked");
        ShockedPrefab.AddComponent<LineRenderer>();
        ShockedPrefab.AddComponent<ParticleSystem>();
        // ChainLightning is given two lightning textures for the shocked effect's LineRenderer.
        ShockedPrefab.Add<ChainLightning>(("texture", new Texture[] { new Texture("lightning1"), new Texture("lightning2") }));

        ExplosionPrefab = Prefab("Explosion");
        // Built before HolyMinePrefab, which keeps this prefab as theMine.
        ExplosionPrefab.Add<Explosion>(("radius", Numbers.ExplosionRadius), ("power", Numbers.ExplosionPower), ("explosionSound", Clip("explosion")));
        // The mine layer is paired only with Enemy in the collision list, so enemies are all the
        // mine can meet.
        HolyMinePrefab = Prefab("HolyMine", "mine");
        HolyMinePrefab.Sprite("sigil");
        HolyMinePrefab.Circle(Numbers.MineRadius, true);
        HolyMinePrefab.Add<SigilOfLight>(("theMine", ExplosionPrefab));

        SpiritOrbPrefab = Prefab("SpiritOrb", "Pickup");
        SpiritOrbPrefab.Sprite("orb");
        SpiritOrbPrefab.Add<Rigidbody2D>(("drag", 2f));
        SpiritOrbPrefab.Circle(0.3f, true);
        SpiritOrbPrefab.AddComponent<SpiritOrb>();

        // The Player layer makes the shield meet the same layers the player does: Enemy,
        // EnemyProjectile, Obstacle, Indestructible and Pickup.
        OvershieldPrefab = Prefab("Overshield", "Player");
        OvershieldPrefab.Sprite("shield");
        OvershieldPrefab.Circle(0.8f);
        OvershieldPrefab.AddComponent<Overshield>();

        ItemPickupPrefab = Prefab("ItemPickup", "Pickup");
        ItemPickupPrefab.tag = "Item";
        ItemPickupPrefab.Sprite("item");
        ItemPickupPrefab.Circle(0.5f, true);
        ItemPickupPrefab.AddComponent<ItemPickup>();

        ItemSlotPrefab = Prefab("ItemSlot");
        ItemSlotPrefab.AddComponent<Image>();
        ItemSlotPrefab.AddComponent<ItemSlot>();
        // Adds the slot's "Stack" text child.
        Text(ItemSlotPrefab.transform, "Stack");

        // Must come before ChestPrefab, since the chest reads RegularDrops, which is filled only
        // by LoadItems.
        LoadItems();

        ChestPrefab = Prefab("Chest", "Pickup");
        ChestPrefab.Sprite("chest");
        ChestPrefab.Circle(1.5f, true);
        // Every chest prefab starts with the first regular drop as its item, and its price text is
        // made as a child of the chest.
        ChestPrefab.Add<Chest>(("item", RegularDrops[0]), ("itemPickup", ItemPickupPrefab), ("openedState", new Sprite("chest opened")),
            ("priceText", Text(ChestPrefab.transform, "Price")));

        // The melee weapon has zero shot speed, zero lifetime and no projectile prefab, unlike the
        // ranged weapons below.
        MeleePrefab = Enemy<MeleeEnemy>("Melee", Numbers.MeleeHealth, Numbers.MeleeSpeed, Numbers.MeleeReach, Numbers.EnemyXp, Numbers.EnemyEssence,
            Weapon_(Numbers.MeleeDamage, Numbers.MeleeRate, 0, 1, 0, null));
        // The second circle is the attack area (radius 1.2, against a body radius of 0.5);
        // excluding every layer but Player makes it react to the player alone.
        MeleePrefab.Circle(Numbers.MeleeAttackRadius, true).excludeLayers = ~LayerMask.GetMask("Player");
        RangedPrefab = Enemy<RangedEnemy>("Ranged", Numbers.RangedHealth, Numbers.RangedSpeed, Numbers.RangedReach, Numbers.EnemyXp, Numbers.EnemyEssence,
            Weapon_(Numbers.RangedDamage, Numbers.RangedRate, Numbers.RangedShotSpeed, 1, Numbers.EnemyShotLifetime, EnemyShotPrefab));
        // Shares the ranged enemy's health and weapon but has a reach of 4 instead of 7, so its
        // AIPath stops closer to its target.
        ImpPrefab = Enemy<Imp>("Imp", Numbers.RangedHealth, Numbers.RangedSpeed, Numbers.ImpReach, Numbers.EnemyXp, Numbers.EnemyEssence,
            Weapon_(Numbers.RangedDamage, Numbers.RangedRate, Numbers.RangedShotSpeed, 1, Numbers.EnemyShotLifetime, EnemyShotPrefab));
        SpreadPrefab = Enemy<RangedSpread>("RangedSpread", Numbers.SpreadHealth, Numbers.RangedSpeed, Numbers.RangedReach, Numbers.EnemyXp, Numbers.EnemyEssence,
            Weapon_(Numbers.RangedDamage, Numbers.SpreadRate, Numbers.SpreadShotSpeed, 1, Numbers.EnemyShotLifetime, EnemyShotPrefab));
        // Set is applied to the component after Enemy has added it, since Enemy only passes the
        // fields common to all enemies.
        SpreadPrefab.GetComponent<RangedSpread>().Set(("distanceFromPlayer", Numbers.SpreadDistance));
        BossPrefab = Enemy<SpinnyBoss>("SpinnyBoss", Numbers.BossHealth, Numbers.BossSpeed, Numbers.RangedReach, Numbers.BossXp, Numbers.BossEssence,
            Weapon_(Numbers.BossDamage, Numbers.BossRate, Numbers.BossShotSpeed, 1, Numbers.EnemyShotLifetime, BossShotPrefab));
        // The boss flag and the doubled scale are set only on this prefab; the enemy component's
        // collider radius stays Numbers.EnemyRadius.
        BossPrefab.GetComponent<SpinnyBoss>().Set(("isBossEnemy", true));
        BossPrefab.transform.localScale = new Vector3(2, 2, 1);
    }

    /// <summary>
    /// Generic so that Seekers can reuse the same setup with HomingProjectile. Every shot gets the
    /// same 0.2 radius and white impact text and colour.
    /// </summary>
    private static GameObject Shot_<T>(string name, string layer) where T : Projectile, new()
    {
        GameObject shot = Prefab(name, layer);
        shot.Sprite(name);
        shot.AddComponent<Rigidbody2D>();
        shot.Circle(0.2f);
        shot.Add<T>(("impactTextColor", Color.white), ("impactColor", Color.white), ("impactSound", Hit));
        return shot;
    }

    /// <summary>
    /// Every weapon, enemy or player, gets Numbers.PlayerShotSize (1) as baseSize; only damage,
    /// rate, speed, knockback, lifetime and projectile vary.
    /// </summary>
    private static Weapon Weapon_(float damage, float fireRate, float speed, float knockback, float lifetime, GameObject projectile)
    {
        return Engine.LoadAsset<Weapon>(weapon => weapon.Set(("basePhysicalDamage", damage), ("baseFireRate", fireRate), ("baseSpeed", speed),
            ("baseSize", Numbers.PlayerShotSize), ("baseKnockback", knockback), ("baseLifetime", lifetime), ("projectile", projectile)));
    }

    /// <summary>
    /// Each enemy gets a child Head point 0.8 units up. That point is both where the health bar
    /// sits and where damage numbers appear (damageTextTransfrom). speed and baseSpeed start equal.
    /// </summary>
    private static GameObject Enemy<T>(string name, float health, float speed, float reach, float xp, float essence, Weapon weapon) where T : Enemy, new()
    {
        GameObject enemy = Prefab(name, "Enemy");
        enemy.tag = "Enemy";
        Transform head = Make("Head", enemy.transform, 0, 0.8f).transform;
        GameObject bar = Make("HealthBar", enemy.transform);
        // Both the health bar and the stagger bar are given the enemy's starting health.
        bar.Add<HealthBar>(("aboveEntityHead", head), ("healthBar", Bar(bar.transform, "Health", health)), ("healthBarStagger", Bar(bar.transform, "Stagger", health)));
        enemy.Sprite(name);
        enemy.Add<Rigidbody2D>(("drag", Numbers.EnemyDrag));
        enemy.Circle(Numbers.EnemyRadius);
        enemy.Add<AIPath>(("endReachedDistance", reach));
        enemy.AddComponent<Seeker>();
        enemy.AddComponent<AIDestinationSetter>();
        enemy.AddComponent<StatusEffectManager>();
        enemy.Add<T>(("maxHealth", health), ("healthPerLevelMod", Numbers.HealthPerLevel), ("speed", speed), ("baseSpeed", speed),
            ("damageText", DamageTextPrefab), ("damageTextTransfrom", head), ("flashDamage", Flash), ("weapon", weapon),
            ("attackSound", Clip("attack")), ("deathSound", new[] { Death }), ("baseXpValue", xp), ("baseEssenceValue", essence),
            ("theHealthBar", bar.GetComponent<HealthBar>()));
        return enemy;
    }

    /// <summary>
    /// Builds one prefab, one ItemInstance component and one Collectibles asset per table row. It
    /// then wires the extra prefabs that two of the items need, and splits the items into boss and
    /// regular drops.
    /// </summary>
    private static void LoadItems()
    {
        // Row order fixes itemID: Devil Horn gets 1 and Black Book gets 18.
        var instances = new (string name, Type type, string description)[]
        {
            ("Devil Horn", typeof(DevilHorn), "Shots may crit for double damage."),
            ("Blood Lightning", typeof(BloodLightning), "Hits may chain lightning between enemies."),
            ("Crimson Shackles", typeof(CrimsonShackles), "Hits may slow enemies."),
            ("Demon Wings", typeof(DemonWings), "Move faster."),
            ("Hero Dagger", typeof(HeroDagger), "Kills shorten the dash cooldown."),
            ("Holy Fire", typeof(HolyFire), "Hits may burn enemies."),
            ("Invigorator", typeof(Invigorator), "Shoot faster."),
            ("Jade Cleaver", typeof(JadeCleaver), "Hits break armor."),
            ("Leech", typeof(Leech), "Heal by a share of the damage dealt."),
            ("Light Sigil", typeof(LightSigil), "Killed enemies may leave a mine."),
            ("Old Armor", typeof(OldArmor), "More defense."),
            ("Otherworldly Blood", typeof(OtherworldlyBlood), "Hits deal extra damage."),
            ("Radiant Shot", typeof(RadiantShot), "Shots may fire a piercing shot."),
            ("Seekers", typeof(Seekers), "Hits may launch a homing missile."),
            ("Sizer", typeof(Sizer), "Bigger shots."),
            ("Spirit Barrier", typeof(SpiritBarrier), "Killed enemies leave spirit orbs."),
            ("Token of Gratitude", typeof(TokenOfGratitude), "More health regeneration."),
            ("Black Book", typeof(BlackBook), "Books circle you and hurt enemies.")
        };
        int id = 0;
        foreach (var (name, type, description) in instances)
        {
            GameObject instance = Prefab(name);
            // Calls AddComponent through reflection because the component type exists only as a
            // runtime Type in the table.
            var component = (ItemInstance)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(instance, null);
            // The ++id pre-increment makes IDs start at 1, not 0. The description is reused as the
            // stats text.
            Items[name] = Engine.LoadAsset<Collectibles>(item => item.Set(("sprite", new Sprite(name)), ("itemName", name), ("itemID", ++id),
                ("description", description), ("stats", description), ("collectiblePrefab", instance)));
            // The instance component and the asset point at each other: the asset holds the
            // prefab, and the component holds the asset.
            Instances[name] = component.Set(("theCollectible", Items[name]));
        }
        // With a null parent, PiercingShot makes a standalone prefab that Radiant Shot can fire.
        Instances["Radiant Shot"].Set(("piercingShot", PiercingShot("PiercingShot", null, 0)));
        Instances["Seekers"].Set(("seekerProjectile", Shot_<HomingProjectile>("Seeker", "PlayerProjectile")), ("launchSound", Clip("launch")));
        // Three books at 0°, 120° and 240° on a circle of radius Numbers.BookCircle (2) sit at
        // about (2, 0), (−1, 1.73) and (−1, −1.73), children of Black Book's prefab.
        for (int i = 0; i < 3; i++)
        {
            PiercingShot("Book", Instances["Black Book"].transform, i * 120 * Mathf.Deg2Rad);
        }
        // Each name must match a table row exactly, or the Items lookup throws.
        BossDrops = new[] { "Black Book", "Seekers", "Radiant Shot", "Blood Lightning" }.Select(n => Items[n]).ToArray();
        // Except keeps the order of Items.Values and drops the four boss items, which leaves 14.
        RegularDrops = Items.Values.Except(BossDrops).ToArray();
    }

    // Radiant Shot's piercing shot (a prefab it fires) or one of Black Book's circling books (children of its prefab).
    private static GameObject PiercingShot(string name, Transform book, float angle)
    {
        // A null book means a standalone prefab; otherwise the object is made as a child of the
        // book at the point angle radians around a circle of radius BookCircle.
        GameObject shot = book == null ? Prefab(name, "PlayerProjectile")
            : Make(name, book, Numbers.BookCircle * MathF.Cos(angle), Numbers.BookCircle * MathF.Sin(angle), "PlayerProjectile");
        shot.Sprite(name);
        shot.Circle(0.4f, true);
        // Only the standalone shot gets its own Rigidbody2D; books are children and are placed by
        // their parent.
        if (book == null)
        {
            shot.AddComponent<Rigidbody2D>();
        }
        // Only the standalone shot gets the "pierce" launch sound; books get null.
        shot.Add<PiercingProjectile>(("canPierce", true), ("impactTextColor", Color.white), ("impactColor", Color.white),
            ("impactSound", Hit), ("launchSound", book == null ? Clip("pierce") : null));
        return shot;
    }
}
