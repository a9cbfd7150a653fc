/*
 * Describes something that happened to a hero, named by the nested HeroEventType enum, and may
 * include a structure. All three properties have public setters, so a handler can change what
 * later handlers of the same args instance see.
 */
using MeltaTro.Data;
using System;

public class HeroEventArgs : EventArgs
{
    public enum HeroEventType
    {
        Recruited,
        Stationed,
        Deployed,
        AvatarUpdate,
        Rename,
        Executed,
        Died,
        Revived,
        Captured,
        ImprisonedEnemyHero,
        ReleasedEnemyHero,
        ExecutedEnemyHero,
        Released,
        Rescued,
        LevelUp
    }

    /// <summary>
    /// Chains to the full constructor with a null structure, so Structure stays null unless the
    /// caller supplies one.
    /// </summary>
    public HeroEventArgs(Hero hero, HeroEventType eventType) : this(hero, null, eventType)
    {
    }

    public HeroEventArgs(Hero hero, Structure structure, HeroEventType eventType)
    {
        this.Hero = hero;
        this.Structure = structure;
        this.EventType = eventType;
    }

    public HeroEventType EventType
    {
        get; set;
    }

    public Hero Hero
    {
        get; set;
    }

    public Structure Structure
    {
        get; set;
    }
}
