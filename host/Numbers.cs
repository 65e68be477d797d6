// The numbers the scenes and prefabs are given (health, speeds, damage, rates, radii, XP, waves):
// the code's own where it names them, else plain values that make the game playable.
public static class Numbers
{
    // Player
    public const float PlayerHealth = 100f, PlayerSpeed = 5f, PlayerRegen = 0.01f, PlayerRadius = 0.5f;
    public const float MaxRadiance = 100f, FirstLevelXp = 10f, DashLength = 0.2f;
    public const float PlayerDamage = 10f, PlayerFireRate = 2f, PlayerShotSpeed = 15f, PlayerShotSize = 1f, PlayerKnockback = 2f, PlayerShotLifetime = 2f;

    // Enemies: health, speed, weapon damage, fire rate, shot speed, reach (AIPath end distance), XP, essence
    public const float MeleeHealth = 30f, MeleeSpeed = 2f, MeleeDamage = 5f, MeleeRate = 1f, MeleeReach = 0.6f, MeleeAttackRadius = 1.2f;
    public const float RangedHealth = 20f, RangedSpeed = 2f, RangedDamage = 4f, RangedRate = 0.5f, RangedShotSpeed = 8f, RangedReach = 7f, ImpReach = 4f;
    public const float SpreadHealth = 25f, SpreadDistance = 7f, SpreadRate = 0.5f, SpreadShotSpeed = 6f;
    public const float BossHealth = 300f, BossSpeed = 1.5f, BossDamage = 8f, BossRate = 1f, BossShotSpeed = 6f;
    public const float EnemyRadius = 0.5f, EnemyDrag = 5f, EnemyShotLifetime = 3f, HealthPerLevel = 5f;
    public const float EnemyXp = 4f, BossXp = 40f, EnemyEssence = 5f, BossEssence = 20f;

    // Waves (EnemyManager)
    public const float SpawnDistance = 12f;
    public const int EnemiesPerWave = 5, MaxEnemiesPerWave = 30, SpawnValueMax = 60;
    public static readonly int[] SpawnWeights = { 40, 60, 80, 100 };
    public static readonly int[] LateSpawnWeights = { 25, 50, 75, 100 };

    // World
    public const float ArenaRadius = 36f, WallRadius = 6f, HarvesterRadius = 3f, MineRadius = 0.5f;
    public const float ExplosionRadius = 3f, ExplosionPower = 5f, BookCircle = 2f, DamageTextTime = 0.6f, HarvesterChestTime = 1f;
}
