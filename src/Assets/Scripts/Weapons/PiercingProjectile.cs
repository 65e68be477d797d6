/*
 * A Projectile whose Start also plays a launch sound and cuts the soul proc chance to a third. Its
 * trigger handler repeats the base hit sequence: stun, armor break, damage, knockback, proc rolls,
 * leech and a hit particle.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiercingProjectile : Projectile
{
    [SerializeField] private AudioClip launchSound;

    private void Start()
    {
        // base.Start runs first, so size scaling, the crit roll, the piercing-shot roll and the
        // lifetime timer are all done before the sound plays.
        base.Start();
        rb = GetComponent<Rigidbody2D>();
        GameManager.instance.audioSource.PlayOneShot(launchSound);
        // A SoulChance of 30 becomes 9.9 for every later RollProcs roll on this projectile.
        procChance.SoulChance *= 0.33f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent<Entity>(out Entity takeDamageFrom))
        {
            if(collision.gameObject.TryGetComponent<Enemy>(out Enemy enemyTarget))
            {
                enemyTarget.CallStun(0.03f);
            }

            if(impactSound != null)
            {
                GameManager.instance.audioSource.PlayOneShot(impactSound);
            }
            
            takeDamageFrom.Defense -= procChance.ArmorBreak;
            takeDamageFrom.TakeDamage(damage, impactTextColor, isCrit);
            //Handle knockback
            takeDamageFrom.TakeKnockBack(knockback, (collision.gameObject.transform.position - gameObject.transform.position).normalized);
            
            // Integer Random.Range(1, 100) returns 1 to 99, so a chance of 25 fires on 25 of 99
            // rolls. The bonus with 2 stacks and damage 10 is 12.
            if(procChance.OtherWorldlyBloodChance >= UnityEngine.Random.Range(1, 100))
            {
                takeDamageFrom.TakeDamage(procChance.OtherWorldlyBloodStacks * 0.6f * damage, GameManager.instance.effectsHandler.otherworldlyBloodColor);
            }

            if (collision.gameObject.TryGetComponent<StatusEffectManager>(out StatusEffectManager _statusEffectManager))
            {
                RollProcs(_statusEffectManager);
                _statusEffectManager.MineChance = procChance.ApplyMineChance;
                _statusEffectManager.MineDamage = procChance.ApplyMineDamage;
                _statusEffectManager.AssignSpiritValues(procChance.SpiritChance, procChance.SpiritAmount);
            }

            //Handle owner's healing
            if(owner != null)
            {
                owner.GetComponent<Entity>().Heal(damage * procChance.Leech);
            }

            GameObject hitEffectObject = Instantiate(GameManager.instance.effectsHandler.hitEffect, transform.position, Quaternion.identity);
            var _effectMain = hitEffectObject.GetComponent<ParticleSystem>().main;
            _effectMain.startColor = impactColor;
            Destroy(hitEffectObject, 0.5f);
        }
        //Handle not penetrating
        if(canPierce == false)
        {
            // Reached on any contact, Entity or not. Destroy takes effect at frame end, so the
            // children below are still collected, detached, set to unit scale and left for 0.5 s.
            Destroy(gameObject);

            List<GameObject> tempChildrenArray = new List<GameObject>();
            foreach(Transform child in transform)
            {
                tempChildrenArray.Add(child.gameObject);
            }
            transform.DetachChildren();
            foreach(GameObject child in tempChildrenArray)
            {
                child.transform.localScale = new Vector3(1f, 1f, 1f);
                Destroy(child, 0.5f);
            }
        }
    }
}
