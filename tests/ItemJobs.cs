using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemJobs : Play
{
    /// <summary>
    /// Read afresh on every use, so after a restart it follows the new player's weapon.
    /// </summary>
    private static ProcChance P => ThePlayer.weapon.procChance;

    /// <summary>
    /// Fresh arena, then the item is picked up twice, checking the value after each stack within
    /// 0.001, e.g. Devil Horn crit 20 then 40.
    /// </summary>
    private static void Two(string item, Func<float> read, float first, float second)
    {
        Arena();
        Give(item);
        Assert.Equal(first, read(), 0.001);
        Give(item);
        Assert.Equal(second, read(), 0.001);
    }

    /// <summary>
    /// Rotation of the Black Book about z over one step of 0.0167 s (about one 60 fps frame). It is
    /// taken relative to the starting pose, so the book's start angle does not matter.
    /// </summary>
    private static float Turn()
    {
        Transform book = One<BlackBook>().transform;
        Quaternion from = book.localRotation;
        Do("wait 0.0167");
        return (Quaternion.Inverse(from) * book.localRotation).eulerZ;
    }

    [Fact]
    public void I1_DroppedItemFliesToPlayerStacksAndNotifies()
    {
        Arena();
        Collectibles horn = GameAssets.Items["Devil Horn"];
        GameObject drop = Spawn(GameAssets.ItemPickupPrefab, 1.5f, 0);
        drop.GetComponent<ItemPickup>().AssignItem(horn);
        CanvasGroup notice = One<PickUpNotifier>().GetComponent<CanvasGroup>();
        // A drop 1.5 units away stays put for at least 4.9 s and has reached the player by 5.5 s.
        Do("wait 4.9");
        Assert.Equal(1.5f, drop.transform.position.x);
        Assert.Empty(ThePlayer.inventory.items);
        Do("wait 0.6");
        Assert.False(drop);
        Assert.Equal(new Item[] { horn }, ThePlayer.inventory.items);
        Assert.Single(ThePlayer.GetComponentsInChildren<DevilHorn>());
        // The notice is still mid fade-in 0.6 s after pickup, and fully shown by 1.4 s.
        Assert.InRange(notice.alpha, 0.1f, 0.9f);
        Do("wait 0.8");
        Assert.True(notice.alpha >= 1);
        string screen = Screen();
        Assert.Contains("image ItemSlot(Clone): Devil Horn", screen);
        Assert.Contains("image NoticeIcon: Devil Horn", screen);
        Assert.Contains("text NoticeName: \"Devil Horn\"", screen);
        Assert.Contains("text NoticeDescription: \"Shots may crit for double damage.\"", screen);
        // A second horn stacks: two inventory entries, but still one DevilHorn component and one
        // slot, marked x2.
        Give("Devil Horn");
        Assert.Equal(2, ThePlayer.inventory.items.Count);
        Assert.Single(ThePlayer.GetComponentsInChildren<DevilHorn>());
        Assert.Single(All<ItemSlot>());
        Assert.Contains("text Stack: \"x2\"", Screen());
        // 40 is two stacks of 20 each.
        Assert.Equal(40f, P.CritChance);
        // The notice holds, then fades out again.
        Do("wait 2.5");
        Assert.InRange(notice.alpha, 0.1f, 0.9f);
        Do("wait 0.7");
        Assert.True(notice.alpha <= 0);
    }

    [Fact] public void I2_DevilHorn() => Two("Devil Horn", () => P.CritChance, 20, 40);

    [Fact]
    public void I2_BloodLightning()
    {
        Two("Blood Lightning", () => P.ChainBounces, 5, 6);
        Assert.Equal(70, P.ChainChance);
    }

    [Fact]
    public void I2_CrimsonShackles()
    {
        Two("Crimson Shackles", () => P.SlowDuration, 2, 4);
        Assert.Equal(40, P.SlowChance);
    }

    [Fact] public void I2_DemonWings() => Two("Demon Wings", () => ThePlayer.Speed, 7, 9);

    [Fact]
    public void I2_HeroDagger()
    {
        Arena();
        PlayerMovement move = ThePlayer.GetComponent<PlayerMovement>();
        // Dash first so a cooldown is running. Each kill then cuts it by 0.3 per dagger stack, so
        // two stacks take 0.6.
        Do("press space", "wait 0.5");
        for (int stack = 1; stack <= 2; stack++)
        {
            Give("Hero Dagger");
            Enemy enemy = Spawn(GameAssets.MeleePrefab, 8, 0).GetComponent<Enemy>();
            Do("wait 0.1");
            float before = move.CurrentDashCooldown;
            enemy.TakeDamage(1000, Color.white);
            Assert.Equal(0.3f * stack, before - move.CurrentDashCooldown, 0.001);
        }
    }

    [Fact] public void I2_HolyFire() => Two("Holy Fire", () => P.BurnChance, 10, 20);

    /// <summary>
    /// From a base fire rate of 2: one stack adds 0.5, two add 1.5 in all.
    /// </summary>
    [Fact] public void I2_Invigorator() => Two("Invigorator", () => ThePlayer.weapon.FireRate, 2.5f, 3.5f);

    [Fact] public void I2_JadeCleaver() => Two("Jade Cleaver", () => P.ArmorBreak, 2, 4);

    [Fact] public void I2_Leech() => Two("Leech", () => P.Leech, 0.05f, 0.1f);

    [Fact]
    public void I2_LightSigil()
    {
        Two("Light Sigil", () => P.ApplyMineDamage, 13, 16);
        Assert.Equal(50, P.ApplyMineChance);
    }

    [Fact] public void I2_OldArmor() => Two("Old Armor", () => ThePlayer.Defense, 8, 16);

    [Fact]
    public void I2_OtherworldlyBlood()
    {
        Two("Otherworldly Blood", () => P.OtherWorldlyBloodStacks, 1, 2);
        Assert.Equal(100, P.OtherWorldlyBloodChance);
    }

    [Fact]
    public void I2_RadiantShot()
    {
        Two("Radiant Shot", Pierce, 10, 20);
        Assert.Equal(20, P.PiercingShotChance);
    }

    /// <summary>
    /// Fires one Radiant Shot at a melee enemy 3 units away and reads the newest damage number as
    /// the shot's damage.
    /// </summary>
    private static float Pierce()
    {
        Spawn(GameAssets.MeleePrefab, 3, 0);
        Do("aim 3 0", "wait 0.1");
        One<RadiantShot>().ShootShot(ThePlayer.gameObject);
        Do("wait 0.2");
        return float.Parse(All<TMPro.TextMeshPro>().Last().text);
    }

    /// <summary>
    /// The second Seekers stack leaves SoulChance at 10.
    /// </summary>
    [Fact] public void I2_Seekers() => Two("Seekers", () => P.SoulChance, 10, 10);

    /// <summary>
    /// 1.495 is 1.15 × 1.3.
    /// </summary>
    [Fact] public void I2_Sizer() => Two("Sizer", () => ThePlayer.weapon.Size, 1.15f, 1.495f);

    [Fact]
    public void I2_SpiritBarrier()
    {
        Two("Spirit Barrier", () => P.SpiritAmount, 1.5f, 3);
        Assert.Equal(10, P.SpiritChance);
    }

    [Fact] public void I2_TokenOfGratitude() => Two("Token of Gratitude", () => ThePlayer.Regen, 0.02f, 0.03f);

    [Fact]
    public void I2_BlackBook()
    {
        Two("Black Book", Turn, 3, 6);
        // Three piercing projectiles orbit after two stacks.
        Assert.Equal(3, ThePlayer.GetComponentsInChildren<PiercingProjectile>().Length);
    }
}
