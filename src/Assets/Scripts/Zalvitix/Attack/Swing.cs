/*
 * Handles a melee swing hitting something that has an Entity. Enemies are stunned for a moment,
 * and the target loses ArmorBreak defense before taking damage and knockback pushing it away from
 * the swing. A proc roll can add bonus damage. Mine and spirit values are written into the
 * target's StatusEffectManager, the owner heals by the Leech fraction, and hit particles spawn in
 * the impact color.
 */
using UnityEngine;

public class Swing : Projectile
{
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        //check if the object has an entity component
        if (collision.gameObject.TryGetComponent<Entity>(out Entity otherEntity))
        {
            if (collision.gameObject.TryGetComponent<Enemy>(out Enemy enemy))
            {
                enemy.CallStun(.03f);
            }
            //play impact sound
            if (impactSound != null)
            {
                GameManager.instance.audioSource.PlayOneShot(impactSound);
            }
            //subtract defense
            otherEntity.Defense -= procChance.ArmorBreak;
            //deal damage to the object
            otherEntity.TakeDamage(damage, impactTextColor, isCrit);
            //knockback enemy
            otherEntity.TakeKnockBack(knockback, (collision.gameObject.transform.position - gameObject.transform.position).normalized);
            
            // The integer roll runs from 1 to 99. A chance of 30 procs on rolls 1 to 30, and the
            // bonus is 0.6 × stacks × damage, so 2 stacks on a 10-damage swing add 12.
            if (procChance.OtherWorldlyBloodChance >= UnityEngine.Random.Range(1, 100))
            {
                otherEntity.TakeDamage(
                    (procChance.OtherWorldlyBloodStacks * .6f) * damage,
                    GameManager.instance.effectsHandler.otherworldlyBloodColor);
            }
            
            
            if (collision.gameObject.TryGetComponent<StatusEffectManager>(out StatusEffectManager statusEffectManager))
            {
                RollProcs(statusEffectManager);
                
                // These assignments replace the target's mine values rather than add to them, and
                // Enemy.DeathRolls reads them when the target dies.
                statusEffectManager.MineChance = procChance.ApplyMineChance;
                statusEffectManager.MineDamage = procChance.ApplyMineDamage;
                
                statusEffectManager.AssignSpiritValues(procChance.SpiritChance, procChance.SpiritAmount);
            }

            if (owner != null)
            {
                // Leech is a fraction of the hit: 0.1 leech on 20 damage heals the owner for 2.
                owner.GetComponent<Entity>().Heal(damage * procChance.Leech);
            }
            
            GameObject particleEffect =
                Instantiate(GameManager.instance.effectsHandler.hitEffect, transform.position, Quaternion.identity);
            ParticleSystem.MainModule settings = particleEffect.GetComponent<ParticleSystem>().main;
            settings.startColor = impactColor;
            Destroy(particleEffect, .5f);
        }
    }
}
