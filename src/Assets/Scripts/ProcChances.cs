/*
 * Mutable set of on-hit proc values carried by a weapon. Item components write chances, durations
 * and amounts into it, such as 10 burn chance or 0.05 leech per stack. Items assign values
 * directly, so each property holds whatever its last writer set. The copy constructor makes an
 * independent snapshot.
 */
using UnityEngine;

public class ProcChance
{
    /// <summary>
    /// The items shown write chances as numbers such as 10, 20, 40, 50 and 100.
    /// </summary>
    private float burnChance;
    private float slowChance;
    private int slowDuration;
    private float soulChance;
    private float leechPercent;
    private float critChance;
    private float piercingShotChance;
    private float applyMineChance;
    /// <summary>
    /// Exposed as ApplyMineDamage. It holds an absolute damage value: attack damage times 1 + 0.3
    /// per LightSigil stack.
    /// </summary>
    private float mineDamage;
    private float spiritChance;
    private float spiritAmount;
    private float chainChance;
    private int chainBounces;
    private float otherWorldlyBloodChance;
    /// <summary>
    /// A float, although OtherworldlyBlood assigns an int stack count, which converts implicitly.
    /// </summary>
    private float otherWorldlyBloodStacks;
    private float armorBreak;


    public float BurnChance { get { return burnChance;} set { burnChance = value;} }
    public float SlowChance { get { return slowChance;} set { slowChance = value;} }
    public int SlowDuration { get {  return slowDuration; } set { slowDuration = value; } }
    public float SoulChance { get { return soulChance;} set { soulChance = value;} }
    /// <summary>
    /// Leech maps to leechPercent. The Leech item sets 0.05 per stack, so 4 stacks give 0.2.
    /// </summary>
    public float Leech { get { return leechPercent;} set { leechPercent = value;} }
    public float CritChance { get { return critChance;} set { critChance = value;} }
    public float PiercingShotChance { get { return piercingShotChance; } set { piercingShotChance = value; } }
    public float ApplyMineChance { get { return applyMineChance; } set { applyMineChance = value; } }
    public float ApplyMineDamage { get {  return mineDamage; } set { mineDamage = value; } }
    public float SpiritChance { get {  return spiritChance; } set { spiritChance = value; } }
    public float SpiritAmount { get {  return spiritAmount; } set { spiritAmount = value; } }
    public float ChainChance { get {  return chainChance; } set { chainChance = value; } }
    public int ChainBounces { get {  return chainBounces; } set { chainBounces = value; } }
    public float OtherWorldlyBloodChance { get {  return otherWorldlyBloodChance; } set { otherWorldlyBloodChance = value; } }
    public float OtherWorldlyBloodStacks { get {  return otherWorldlyBloodStacks; } set { otherWorldlyBloodStacks = value; } }
    public float ArmorBreak { get {  return armorBreak; } set { armorBreak = value; } }

    

    /// <summary>
    /// Zeroes every field it names. slowDuration is not named and keeps the C# default of zero.
    /// </summary>
    public ProcChance()
    {
        burnChance = 0;
        slowChance = 0;
        soulChance = 0;
        leechPercent = 0;
        critChance = 0;
        piercingShotChance = 0;
        applyMineChance = 0;
        mineDamage = 0;
        spiritChance = 0;
        spiritAmount = 0;
        chainChance = 0;
        chainBounces = 0;
        otherWorldlyBloodChance = 0;
        otherWorldlyBloodStacks = 0;
        armorBreak = 0;
    }

    /// <summary>
    /// Copies each field, slowDuration included. All are value types, so later writes to either
    /// object do not reach the other.
    /// </summary>
    public ProcChance(ProcChance oldProcChance)
    {
        burnChance = oldProcChance.burnChance;
        slowChance = oldProcChance.slowChance;
        slowDuration = oldProcChance.slowDuration;
        soulChance = oldProcChance.soulChance;
        leechPercent = oldProcChance.leechPercent;
        critChance = oldProcChance.critChance;
        piercingShotChance = oldProcChance.piercingShotChance;
        applyMineChance = oldProcChance.applyMineChance;
        mineDamage = oldProcChance.mineDamage;
        spiritChance = oldProcChance.spiritChance;
        spiritAmount = oldProcChance.spiritAmount;
        chainChance = oldProcChance.chainChance;
        chainBounces = oldProcChance.chainBounces;
        otherWorldlyBloodChance = oldProcChance.otherWorldlyBloodChance;
        otherWorldlyBloodStacks = oldProcChance.otherWorldlyBloodStacks;
        armorBreak = oldProcChance.armorBreak;
    }

    /// <summary>
    /// Sets back to zero the same fields the parameterless constructor zeroes.
    /// </summary>
    public void ResetProcs()
    {
        burnChance = 0;
        slowChance = 0;
        soulChance = 0;
        leechPercent = 0;
        critChance = 0;
        piercingShotChance = 0;
        applyMineChance = 0;
        mineDamage = 0;
        spiritChance = 0;
        spiritAmount = 0;
        chainChance = 0;
        chainBounces = 0;
        otherWorldlyBloodChance = 0;
        otherWorldlyBloodStacks = 0;
        armorBreak = 0;
    }
}
