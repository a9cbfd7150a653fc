/*
 * Pairs a HeroSkill, exposed as heroSkill, with the kind of skill event. Both properties can be
 * set publicly after construction.
 */
using System;
using MeltaTro.Data;

public class HeroSkillEventArgs : EventArgs
{

    public HeroSkillEventArgs(HeroSkill heroSkill, HeroSkillEventType eventType)
    {
        this.heroSkill = heroSkill;
        this.EventType = eventType;
    }

    public HeroSkillEventType EventType
    {
        get; set;
    }

    public HeroSkill heroSkill
    {
        get; set;
    }

}
