using UnityEngine;
using Xunit;

public class Chests : Play
{
    [Fact]
    public void H1_FilledHarvesterDropsItemAndChestThenLeaves()
    {
        Arena();
        SoulHarvester harvester = One<SoulHarvester>();
        Vector3 at = harvester.transform.position;
        for (int i = 0; i < 2; i++)
        {
            Enemy enemy = Spawn(GameAssets.MeleePrefab, at.x, at.y).GetComponent<Enemy>();
            Do("wait 0.2");
            enemy.TakeDamage(1000, Color.white);
        }
        Do("wait 0.1");
        Assert.Single(All<Chest>());
        Assert.Contains(All<ItemPickup>(), p => (p.transform.position - (at + new Vector3(0, -1.5f))).magnitude < 0.01f);
        Assert.Equal(15f, SoulHarvester.essenceRequired);
        Assert.Equal("chest", harvester.GetComponent<Animator>().state);
        Do("wait 1.1");
        Assert.False(harvester);
    }

    [Fact]
    public void H2_ChestShowsPriceAndOpensWithEssenceFromKills()
    {
        Arena();
        Chest chest = Spawn(GameAssets.ChestPrefab, 3, 0).GetComponent<Chest>();
        SpriteRenderer sprite = chest.GetComponent<SpriteRenderer>();
        Do("wait 0.1");
        Assert.Contains("text Price: \"$60\"", Screen());
        Do("down d", "wait 0.2", "up d");
        Assert.Contains("text InteractText: \"E: open for $60\"", Screen());
        Do("press e");
        Assert.Equal("chest", sprite.sprite.name);
        for (int i = 0; i < 12; i++)
        {
            Spawn(GameAssets.MeleePrefab, -10, 2 * i - 10);
        }
        Do("wait 0.1");
        foreach (Enemy enemy in All<Enemy>())
        {
            enemy.TakeDamage(1000, Color.white);
        }
        Do("wait 0.1");
        Assert.Contains($"text Essence: \"{Mathf.RoundToInt(ThePlayer.EssenceHeld)}\"", Screen());
        Do("press e");
        Assert.Equal("chest opened", sprite.sprite.name);
        Do("press e");
        Assert.Single(All<ItemPickup>(), p => p.GetItem() == GameAssets.RegularDrops[0] && p.transform.position == new Vector3(3, -2));
        Do("wait 4");
        Assert.Contains("text Price: \"$70\"", Screen());
    }

    [Fact]
    public void ChestPriceRisesByWaveAndOpensOnlyWithEnoughEssence()
    {
        Arena();
        Chest chest = Spawn(GameAssets.ChestPrefab, 3, 0).GetComponent<Chest>();
        Do("wait 0.1");
        chest.RaisePrice(7);
        Assert.Contains("text Price: \"$120\"", Screen());
        chest.Interact(119);
        Do("wait 0.1");
        Assert.Empty(All<ItemPickup>());
        chest.Interact(120);
        Do("wait 0.1");
        Assert.Single(All<ItemPickup>());
    }

    [Fact]
    public void HarvesterFillsByShareAndNeedsHalfMoreEachTime()
    {
        Arena();
        SoulHarvester[] harvesters = All<SoulHarvester>();
        harvesters[0].Harvest(2.5f);
        Assert.Equal(0.25f, harvesters[0].transform.GetChild(1).localScale.x, 0.001);
        harvesters[0].Harvest(7.5f);
        Assert.Equal(15f, SoulHarvester.essenceRequired);
        harvesters[1].Harvest(7.5f);
        Assert.Equal(0.5f, harvesters[1].transform.GetChild(1).localScale.x, 0.001);
        harvesters[1].Harvest(7.5f);
        Assert.Equal(22.5f, SoulHarvester.essenceRequired);
    }
}
