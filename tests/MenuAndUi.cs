using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Builder;

public class MenuAndUi : Play
{
    [Fact]
    public void M1_MenuFadesInAndStartLoadsArena()
    {
        Assert.Contains("image FadeSquare", Screen());
        // Each malformed command gives its own error line, and Do joins them. "1,2" is rejected,
        // so waits need a decimal point.
        Assert.Equal("Unknown or unusable command: seed x\nUnknown or unusable command: wait 1,2\nUnknown or unusable command: aim 1 y\n",
            Do("seed x", "wait 1,2", "aim 1 y"));
        // The menu's fade-in square is gone by 1.2 s.
        Do("wait 1.2");
        Assert.DoesNotContain("FadeSquare", Screen());
        // Start fades out first: the scene is still 0 at 0.5 s and is 1 by 1.2 s.
        Do("click Start", "wait 0.5");
        Assert.Contains("image FadeSquare", Screen());
        Assert.Equal(0, Engine.Scene);
        Do("wait 0.7");
        Assert.Equal(1, Engine.Scene);
        Assert.True(ThePlayer);
    }

    [Fact]
    public void M2_MenuPagesToggleWithClickSound()
    {
        string[] pages = { "click Instructions", "click InstructionsTwo", "click InstructionsThree" };
        Do("wait 1.2");
        Do(pages);
        Do("click Credits");
        // Splitting on "PageText" gives five pieces, meaning four pages are open.
        Assert.Equal(5, Screen().Split("PageText").Length);
        // A second click on each button closes its page again.
        Do(pages);
        Do("click Credits");
        Assert.DoesNotContain("PageText", Screen());
        Do(pages);
        Do("click Back");
        Assert.DoesNotContain("PageText", Screen());
        // Every button press plays the click sound once: 3 + 1 + 3 + 1 + 3 + 1 = 12.
        Assert.Equal(12, One<MainMenuUI>().GetComponent<AudioSource>().played.Count(c => c == GameAssets.Click));
    }

    [Fact]
    public void M3_QuitEndsProgram()
    {
        Do("wait 1.2", "click Quit");
        // The quit notice only shows in the output of the next command.
        Assert.Contains("has quit", Do("wait 0.1"));
    }

    [Fact]
    public void M4_MenuTextRedUnderPointer()
    {
        Do("wait 1.2", "hover Start");
        TMPro.TMP_Text start = Engine.FindActive("Start").GetComponent<TMPro.TMP_Text>();
        // The hovered entry turns dark red, and moving the pointer to another entry restores
        // white.
        Assert.Equal(new Color(0.575f, 0.019f, 0.019f), start.color);
        Do("hover Credits");
        Assert.Equal(Color.white, start.color);
        Assert.NotEqual(Color.white, Engine.FindActive("Credits").GetComponent<TMPro.TMP_Text>().color);
    }

    [Fact]
    public void P12_TabInventoryAndSlotHover()
    {
        Arena();
        Give("Leech");
        Give("Old Armor");
        // Hovers the second slot, which holds Old Armor. The open inventory stops time.
        Do("wait 1", "press tab", "hover ItemSlot(Clone) 2");
        Assert.Equal(0, Time.timeScale);
        string s = Screen();
        Assert.Contains("image InventoryPanel: inventory", s);
        Assert.Contains("image Icon: Old Armor", s);
        Assert.Contains("text ItemName: \"Old Armor\"", s);
        Assert.Contains("text Description: \"More defense", s);
        // A bare "hover" moves the pointer off every element, so the detail panel clears.
        s = Do("hover", "show");
        Assert.DoesNotContain("image Icon", s);
        Assert.DoesNotContain("text ItemName", s);
        Assert.DoesNotContain("text Description", s);
        Assert.DoesNotContain("InventoryPanel", Do("press tab", "show"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void P13_EscapePausesAndClosesInventory()
    {
        Arena();
        // Escape with the inventory open only closes it. Pausing takes a second press.
        Do("press tab", "press escape");
        Assert.False(GameManager.instance.inventoryUI.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Do("press escape");
        Assert.Contains("\"Paused\"", Screen());
        Assert.Equal(0, Time.timeScale);
        Do("press escape");
        Assert.DoesNotContain("Paused", Screen());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void P14_RestartMenuQuitFadeThenAct()
    {
        Arena();
        // Two Sizer stacks, so the restart has stacked state to undo.
        Give("Sizer", 2);
        Player old = ThePlayer;
        Do("wait 1", "press escape", "click Restart", "wait 0.5");
        Assert.Contains("image FadeSquare", Screen());
        Assert.True(old);
        Do("wait 0.6");
        Assert.False(old);
        Assert.Equal(1f, ThePlayer.weapon.Size);
        // The stack count lives on the shared item asset, so a restart has to zero it.
        Assert.Equal(0, GameAssets.Items["Sizer"].StackAmount);
        Do("wait 1.1");
        Give("Sizer");
        // Levels gained before death must not carry into the next run (checked by the attack
        // damage of 10 below).
        ThePlayer.GainXp(1000);
        ThePlayer.TakeDamage(1000, Color.white);
        Assert.Contains("\"You died\"", Screen());
        // Going to the menu also fades first: the scene is still 1 at 0.5 s and 0 by 1.1 s.
        Do("click Menu", "wait 0.5");
        Assert.Equal(1, Engine.Scene);
        Do("wait 0.6");
        Assert.Equal(0, Engine.Scene);
        Arena();
        Assert.Equal(10f, ThePlayer.weapon.AttackDamage);
        Give("Sizer");
        Assert.Equal(1.15f, ThePlayer.weapon.Size, 3);
        Assert.Single(All<ItemSlot>());
        // Quit from the pause menu waits for the fade: not quit at 0.5 s, quit by 1.1 s.
        Do("wait 1", "press escape", "click Quit", "wait 0.5");
        Assert.False(Engine.Quit);
        Assert.Contains("has quit", Do("wait 0.6"));
    }

    [Fact]
    public void W3_HighestWaveSavedAndShownNextRun()
    {
        Arena();
        // Five kills clear wave 1. The next wave shows within 4.1 s.
        var enemies = Enumerable.Range(0, 5).Select(i => Spawn(GameAssets.MeleePrefab, 5, i).GetComponent<Enemy>()).ToList();
        Do("wait 0.1");
        enemies.ForEach(e => e.TakeDamage(1000, Color.white));
        Do("wait 4.1");
        Assert.Contains("wave: 2", Screen());
        ThePlayer.TakeDamage(1000, Color.white);
        Assert.Contains(":2", File.ReadAllText(Path.Combine(SaveFolder, "HighestWave.json")));
        // Same save folder, so the new run reads the record back from disk.
        Program.Start(SaveFolder);
        Arena();
        Assert.Contains("Highest wave: 2", Screen());
    }

    [Fact]
    public void U1_NotifyFadesHoldsAndInteractText()
    {
        Arena();
        TMPro.TMP_Text notify = UIManager.instance.notifyText;
        UIManager.instance.ChangeNotifyText("Zap");
        Do("wait 0.5");
        // Notify text fades in (mid at 0.5 s), is full by 2.9 s, is fading by 3.6 s and is gone by
        // 4.3 s.
        Assert.InRange(notify.alpha, 0.1f, 0.9f);
        Assert.Contains("NotifyText: \"Zap\"", Screen());
        Do("wait 2.4");
        Assert.True(notify.alpha >= 0.99f);
        Do("wait 0.7");
        Assert.InRange(notify.alpha, 0.1f, 0.9f);
        Do("wait 0.7");
        Assert.DoesNotContain("Zap", Screen());
        UIManager.instance.ChangeInteractText("Open");
        UIManager.instance.EnableInteractText();
        Assert.Contains("InteractText: \"Open\"", Screen());
        UIManager.instance.DisableInteractText();
        Assert.DoesNotContain("Open", Screen());
    }

    [Fact]
    public void U2_InfoPanelAndSetInventoryShowItems()
    {
        Item item = Engine.LoadAsset<Item>(i => i.Set(("itemName", "N"), ("description", "D1"), ("stats", "S1"), ("sprite", new Sprite("spr"))));
        InfoPanel panel = null;
        SetInventory set = null;
        Engine.Build(() =>
        {
            GameObject go = Make("Info");
            go.AddComponent<UnityEngine.UI.Image>();
            panel = go.Add<InfoPanel>(("descriptionText", Text(go.transform, "D")), ("statsText", Text(go.transform, "S")),
                ("image", Picture(go.transform, "P")));
            set = Make("Slots").AddComponent<SetInventory>();
            // Two slots for three items. Only the first two items are checked.
            Object.Instantiate(GameAssets.ItemSlotPrefab, set.transform);
            Object.Instantiate(GameAssets.ItemSlotPrefab, set.transform);
        });
        Do("wait 0.1");
        panel.ChangeItem(item);
        var inventory = new Inventory();
        inventory.AddItem(GameAssets.Items["Leech"]);
        inventory.AddItem(item);
        inventory.AddItem(GameAssets.Items["Sizer"]);
        set.PopulateInventory(inventory);
        string s = Screen();
        Assert.Contains("text D: \"D1\"", s);
        Assert.Contains("text S: \"S1\"", s);
        Assert.Contains("image P: spr", s);
        Assert.Contains("image ItemSlot(Clone): Leech", s);
        // A slot is listed by its sprite's name, here "spr".
        Assert.Contains("image ItemSlot(Clone): spr", s);
    }

    [Fact]
    public void U3_DamageNumberRemovesItself()
    {
        Arena();
        Spawn(GameAssets.MeleePrefab, 6, 0);
        // The damage number is up at 0.4 s and has removed itself, DestroyText and all, by 1.0 s.
        Do("aim 6 0", "wait 0.1", "press mouse0", "wait 0.4");
        Assert.Contains("text Number: \"10\"", Screen());
        Do("wait 0.6");
        Assert.DoesNotContain("Number", Screen());
        Assert.Empty(All<DestroyText>());
    }

    [Fact]
    public void U4_BezierMovesAlongCurveAfterTwoSeconds()
    {
        TestBezier bezier = null;
        Engine.Build(() =>
        {
            // Control points (0,0), (2,4), (4,0). The quadratic curve's midpoint is 0.25·A + 0.5·B
            // + 0.25·C = (2,2).
            Transform[] p = { Make("A").transform, Make("B", null, 2, 4).transform, Make("C", null, 4, 0).transform };
            bezier = Make("Bezier", null, 9, 9).Add<TestBezier>(("points", p));
        });
        // Holds at its start for 2 s, reaches the midpoint at 2.5 s and the end point C by 3.2 s,
        // so the curve takes 1 s.
        Do("wait 1.9");
        Assert.Equal(new Vector3(9, 9, 0), bezier.transform.position);
        Do("wait 0.6");
        Assert.True((bezier.transform.position - new Vector3(2, 2, 0)).magnitude < 0.1f);
        Do("wait 0.7");
        Assert.True((bezier.transform.position - new Vector3(4, 0, 0)).magnitude < 0.1f);
    }

    [Fact]
    public void ItemSlotStackShownOnlyAboveOne()
    {
        Arena();
        Give("Leech");
        Give("Sizer", 2);
        Assert.Contains("text Stack: \"x2\"", Screen());
        // The single Leech shows no stack text. Only the x2 Sizer does.
        Assert.Single(Screen().Split('\n'), l => l.StartsWith("text Stack"));
    }

    [Fact]
    public void NullItemClearsNotice()
    {
        Arena();
        Give("Leech");
        Assert.Contains("text NoticeName: \"Leech\"", Screen());
        GameManager.instance.notifier.PickUpItem(null);
        Assert.DoesNotContain("Notice", Screen());
    }

    [Fact]
    public void HighestWaveWrittenOnlyWhenBeatenAndReadBack()
    {
        string file = Path.Combine(SaveFolder, "HighestWave.json");
        Arena();
        // No wave beyond the first has been reached, so WriteData leaves no file.
        EnemyManager.instance.WriteData();
        Assert.False(File.Exists(file));
        File.WriteAllText(file, "{\"highestWave\":3}");
        Program.Start(SaveFolder);
        Arena();
        Assert.Contains("Highest wave: 3", Screen());
    }
}
