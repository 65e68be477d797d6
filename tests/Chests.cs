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
}
