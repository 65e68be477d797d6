/*
 * Sets up the project and the scene list. Load names the layers, builds the full 32×32
 * collision-ignore matrix from the collisions list, and runs GameAssets.Load through Engine.Build.
 * It then registers MainMenu and Arena as builders for scene indexes 0 and 1. Each builder makes
 * its object hierarchy and fills components with references through Builder helpers and GameAssets
 * fields. Inside Arena the order of steps matters: the menus that bind GameManager methods are
 * made only after GameManager exists.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Builder;
using static GameAssets;

// The two scenes of the build: 0 the main menu, 1 the arena, made as Unity's scene loader would.
public static class Scenes
{
    /// <summary>
    /// Entry i becomes layer 6 + i, so Player is layer 6 and Harvester is layer 14.
    /// </summary>
    public static readonly string[] Layers = { "Player", "Enemy", "PlayerProjectile", "EnemyProjectile", "Obstacle", "Indestructible", "mine", "Pickup", "Harvester" };

    /// <summary>
    /// Pairs are unordered, because Load tests both directions. Pickup meets only Player, and
    /// Harvester and mine meet only Enemy.
    /// </summary>
    private static readonly (string, string)[] collisions =
    {
        ("Player", "Enemy"), ("Player", "EnemyProjectile"), ("Player", "Obstacle"), ("Player", "Indestructible"), ("Player", "Pickup"),
        ("Enemy", "Enemy"), ("Enemy", "PlayerProjectile"), ("Enemy", "Obstacle"), ("Enemy", "Indestructible"), ("Enemy", "mine"), ("Enemy", "Harvester"),
        ("PlayerProjectile", "Obstacle"), ("EnemyProjectile", "Obstacle")
    };

    // Project settings (layers and their collision matrix), the assets, and the scene list.
    public static void Load()
    {
        LayerMask.Names[0] = "Default";
        for (int i = 0; i < Layers.Length; i++)
        {
            LayerMask.Names[6 + i] = Layers[i];
        }
        for (int a = 0; a < 32; a++)
        {
            for (int b = 0; b < 32; b++)
            {
                // Every layer pair not in the list is ignored, including Default and unnamed
                // layers. For example, Enemy with EnemyProjectile is not listed, so enemy shots
                // pass through other enemies.
                Physics2D.IgnoreLayerCollision(a, b, !collisions.Any(pair =>
                    pair == (LayerMask.LayerToName(a), LayerMask.LayerToName(b)) || pair == (LayerMask.LayerToName(b), LayerMask.LayerToName(a))));
            }
        }
        // Runs after the layers are named, because GameAssets looks layers up by name, as in
        // LayerMask.GetMask("Player").
        Engine.Build(GameAssets.Load);
        Engine.RegisterScene(0, MainMenu);
        Engine.RegisterScene(1, Arena);
    }

    /// <summary>
    /// The three instruction pages and the credits page start hidden, and the FadeSquare starts
    /// opaque black; Program refuses clicks while a FadeSquare is active.
    /// </summary>
    private static void MainMenu()
    {
        Transform canvas = Make("Canvas").transform;
        GameObject instructions = Page(canvas, "InstructionsPage", "Move with W/A/S/D, aim with the mouse, shoot with the left button.");
        GameObject instructionsTwo = Page(canvas, "InstructionsTwoPage", "Right button swings, Space dashes, Q turns on berserk, E interacts.");
        GameObject instructionsThree = Page(canvas, "InstructionsThreePage", "Kill enemies in soul harvesters to earn chests; Tab opens the inventory.");
        GameObject credits = Page(canvas, "CreditsPage", "Credits");
        Image fade = Picture(canvas, "FadeSquare", "black");
        fade.color = new Color(0, 0, 0, 1);
        GameObject menu = Make("MainMenu", canvas);
        menu.AddComponent<AudioSource>();
        MainMenuUI ui = menu.Add<MainMenuUI>(("fadeSquare", fade), ("instructions", instructions), ("instructionsTwo", instructionsTwo),
            ("instructionsThree", instructionsThree), ("credits", credits), ("click", Click));
        // Each button calls a MainMenuUI method, so the menu component must exist before the
        // buttons are made.
        Button(canvas, "Start", ui.StartGame);
        Button(canvas, "Instructions", ui.ToggleInstructions);
        Button(canvas, "InstructionsTwo", ui.InstructionsTwo);
        Button(canvas, "InstructionsThree", ui.InstructionsThree);
        Button(canvas, "Back", ui.BackToMainMenu);
        Button(canvas, "Credits", ui.Credits);
        Button(canvas, "Quit", ui.QuitGame);
    }

    /// <summary>
    /// Adds a text child named name + "Text" and hides the page until MainMenuUI shows it.
    /// </summary>
    private static GameObject Page(Transform canvas, string name, string text)
    {
        GameObject page = Make(name, canvas);
        Text(page.transform, name + "Text", text);
        page.SetActive(false);
        return page;
    }

    private static void Arena()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        // The camera sits at z −10, in front of the 2D scene at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>();

        // Steps of 9° for 40 walls make a full 360° ring of radius 36. Neighbouring centres are
        // 2·36·sin 4.5° ≈ 5.65 apart, less than twice the wall radius of 6, so the circles overlap
        // and the ring has no gaps.
        for (int i = 0; i < 40; i++)
        {
            float angle = i * 9 * Mathf.Deg2Rad;
            Make("Wall", null, Numbers.ArenaRadius * MathF.Cos(angle), Numbers.ArenaRadius * MathF.Sin(angle), "Obstacle").Circle(Numbers.WallRadius);
        }
        Make("Pillar", null, 8, 8, "Obstacle").Circle(1.5f);
        Make("Pillar", null, -8, -8, "Obstacle").Circle(1.5f);
        // Rocks use the Indestructible layer, which meets Player and Enemy but not projectiles, so
        // shots pass through them.
        Make("Rock", null, 4, 10, "Indestructible").Circle(1f);
        Make("Rock", null, -4, -10, "Indestructible").Circle(1f);

        Transform canvas = Make("Canvas").transform;
        GameObject managers = Make("GameManager");
        // The XP bar starts at Numbers.FirstLevelXp (10) and the dash bar at 3. The overshield bar
        // uses the player's maximum health.
        UIManager ui = managers.Add<UIManager>(("level", Text(canvas, "Level", "LvL. 1")), ("interactText", Text(canvas, "InteractText")),
            ("notifyText", Text(canvas, "NotifyText")), ("essenceText", Text(canvas, "Essence", "0")),
            ("healthBar", Bar(canvas, "HealthBar", Numbers.PlayerHealth)), ("radianceBar", Bar(canvas, "RadianceBar", Numbers.MaxRadiance)),
            ("expMeter", Bar(canvas, "XPBar", Numbers.FirstLevelXp)), ("overshieldBar", Bar(canvas, "OvershieldBar", Numbers.PlayerHealth)),
            ("dashCoolDownBar", Bar(canvas, "DashBar", 3)));
        // The interact text, notify text and dash bar start hidden or transparent.
        ui.interactText.gameObject.SetActive(false);
        ui.notifyText.alpha = 0;
        ui.dashCoolDownBar.gameObject.SetActive(false);

        GameObject player = Player();

        GameObject inventory = Make("InventoryPanel", canvas);
        inventory.Add<Image>(("sprite", new Sprite("inventory")));
        DescriptionUI description = inventory.Add<DescriptionUI>(("iconPanel", Picture(inventory.transform, "Icon")),
            ("description", Text(inventory.transform, "Description")), ("itemName", Text(inventory.transform, "ItemName")));
        inventory.SetActive(false);
        GameObject notice = Make("PickUpNotice", canvas);
        notice.Add<CanvasGroup>(("alpha", 0f));
        PickUpNotifier notifier = notice.Add<PickUpNotifier>(("icon", Picture(notice.transform, "NoticeIcon")),
            ("description", Text(notice.transform, "NoticeDescription")), ("itemName", Text(notice.transform, "NoticeName")));
        AppendInventory strip = Make("ItemStrip", canvas).Add<AppendInventory>(("inventorySlot", ItemSlotPrefab));

        GameObject spawnPoints = Make("ChestSpawnPoints");
        // Three fixed chest spawn points: (0, 6), (10, 0) and (−10, 0).
        ChestSpawnPoints chestSpawns = spawnPoints.Add<ChestSpawnPoints>(("spawnPoints", new[]
        {
            Make("ChestSpawn", spawnPoints.transform, 0, 6).transform, Make("ChestSpawn", spawnPoints.transform, 10, 0).transform,
            Make("ChestSpawn", spawnPoints.transform, -10, 0).transform
        }));

        Image fade = Picture(canvas, "FadeSquare", "black");
        fade.color = new Color(0, 0, 0, 1);
        // This FadeSquare, like the menu's, starts opaque black.
        GameManager game = managers.Add<GameManager>(("inventoryUI", description), ("notifier", notifier), ("appendInventory", strip),
            ("chestSpawnPoints", chestSpawns), ("fadeSquare", fade), ("audioClips", new[] { Shot }));
        // Both menus are built after GameManager because their buttons bind its methods; the death
        // screen lacks Resume.
        game.deathScreen = Menu(canvas, "DeathScreen", game, false);
        game.pauseMenu = Menu(canvas, "PauseMenu", game, true);
        managers.Add<EffectsHandler>(("bloodParticles", BloodPrefab), ("holyMine", HolyMinePrefab), ("spirits", SpiritOrbPrefab), ("overshield", OvershieldPrefab),
            ("hitEffect", HitEffectPrefab), ("otherworldlyBloodColor", new Color(0.5f, 0, 0.5f)));
        game.dropHandler = managers.Add<DropHandler>(("bossDrops", BossDrops), ("regularDrops", RegularDrops), ("dropObject", ItemPickupPrefab),
            ("chest", ChestPrefab));
        managers.AddComponent<AudioSource>();
        managers.Add<StatusEffectPrefabs>(("burn", BurnPrefab), ("slowed", SlowedPrefab), ("shocked", ShockedPrefab));

        GameObject arrow = Make("LastEnemiesArrow");
        arrow.AddComponent<PointToLastEnemies>();
        Make("Arrow", arrow.transform, 0, 2).Sprite("arrow");
        arrow.SetActive(false);
        // The prefab list order (Melee, Ranged, Imp, Spread) lines up with the four spawn weights.
        // ToArray hands each manager a copy of the static arrays.
        managers.Add<EnemyManager>(("enemies", new[] { MeleePrefab, RangedPrefab, ImpPrefab, SpreadPrefab }.ToList()), ("enemySpawnWeight", Numbers.SpawnWeights.ToArray()),
            ("enemySpawnWeight2ElectricBoogaloo", Numbers.LateSpawnWeights.ToArray()), ("enemySpawnValueMax", Numbers.SpawnValueMax),
            ("bosses", new[] { BossPrefab }.ToList()), ("enemiesPerWave", Numbers.EnemiesPerWave), ("maxEnemiesPerWave", Numbers.MaxEnemiesPerWave),
            ("distanceFromPlayer", Numbers.SpawnDistance), ("waveText", Text(canvas, "Wave")), ("highestWaveText", Text(canvas, "HighestWave")),
            ("ListOfCollectibles", Items.Values.ToArray()), ("itemPickup", ItemPickupPrefab), ("lastEnemiesIndicator", arrow));

        // Two soul harvesters, at (6, −5) and (−6, 5).
        Harvester(6, -5);
        Harvester(-6, 5);
    }

    /// <summary>
    /// The player sits at the origin on the Player layer. Its swing point is 1.5 units out on a
    /// pivot child, and its damage text point is 1 unit up.
    /// </summary>
    private static GameObject Player()
    {
        GameObject player = Make("Player", null, 0, 0, "Player");
        player.tag = "Player";
        player.Sprite("player");
        player.Add<Rigidbody2D>();
        player.Circle(Numbers.PlayerRadius);
        player.Animator("Idle", ("Idle", 1, null), ("Moving", 1, null));
        player.AddComponent<TrailRenderer>();
        GameObject pivot = Make("SwingPivot", player.transform);
        Make("SwingPoint", pivot.transform, 1.5f, 0);
        Transform textPoint = Make("TextPoint", player.transform, 0, 1).transform;
        // speed and baseSpeed, and also regen and baseRegen, start equal. The weapon is the shared
        // PlayerWeapon asset.
        player.Add<Player>(("maxHealth", Numbers.PlayerHealth), ("speed", Numbers.PlayerSpeed), ("baseSpeed", Numbers.PlayerSpeed),
            ("baseRegen", Numbers.PlayerRegen), ("regen", Numbers.PlayerRegen), ("damageText", DamageTextPrefab), ("damageTextTransfrom", textPoint),
            ("flashDamage", Flash), ("weapon", PlayerWeapon), ("maxRadiance", Numbers.MaxRadiance), ("xpNeededForNextLevel", Numbers.FirstLevelXp));
        player.Add<PlayerMovement>(("swing", SwingPrefab), ("swingPivot", pivot), ("dash", Particles(player, "DashParticles")),
            ("dashLength", Numbers.DashLength), ("rageParticles", Particles(player, "RageParticles")), ("rageExplode", Particles(player, "RageExplode")));
        return player;
    }

    private static ParticleSystem Particles(GameObject parent, string name)
    {
        return Make(name, parent.transform).AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// With pause set, the menu adds Resume and the title "Paused"; otherwise it is the "You died"
    /// screen. The menu starts inactive.
    /// </summary>
    private static GameObject Menu(Transform canvas, string name, GameManager game, bool pause)
    {
        GameObject menu = Make(name, canvas);
        Text(menu.transform, name + "Title", pause ? "Paused" : "You died");
        if (pause)
        {
            Button(menu.transform, "Resume", game.ClosePauseMenu);
        }
        Button(menu.transform, "Restart", game.RestartGame);
        Button(menu.transform, "Menu", game.ReturnToMenu);
        Button(menu.transform, "Quit", game.LeaveTheGame);
        menu.SetActive(false);
        return menu;
    }

    private static void Harvester(float x, float y)
    {
        GameObject harvester = Make("SoulHarvester", null, x, y, "Harvester");
        harvester.Circle(Numbers.HarvesterRadius, true);
        // The harvester's Animator starts disabled. Its one clip, chest, is given
        // Numbers.HarvesterChestTime (1 second) with EliminateTheChestFromExistence.
        harvester.Animator(null, ("chest", Numbers.HarvesterChestTime, "EliminateTheChestFromExistence")).enabled = false;
        // The outer ring starts at scale 1 and the inner ring at scale 0.
        harvester.Add<SoulHarvester>(("OuterRing", Ring(harvester, "OuterRing", 1)), ("InnerRing", Ring(harvester, "InnerRing", 0)));
    }

    private static GameObject Ring(GameObject harvester, string name, float scale)
    {
        GameObject ring = Make(name, harvester.transform);
        ring.Sprite(name);
        ring.transform.localScale = new Vector3(scale, scale, 1);
        return ring;
    }
}
