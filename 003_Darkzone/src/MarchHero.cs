/*
 * Holds a hero's id, name, experience, icon and optional owner, and turns them into a level, a
 * power value or a full Hero. The level is worked out once in the constructor from the default
 * hero mold and the experience. GetPower reads that level back as an index into the mold's level
 * table. CreateHero builds a Hero from the same mold, copies the fields onto it, and sets owner
 * data only when it was given.
 */
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;

public class MarchHero {
    public long uid;
    public string name;
    public long heroXp;
    public int icon;
    public long ownerUid;
    public string ownerName;
    /// <summary>
    /// Cached at construction. CalculateLevel is called only from the constructor, so later changes
    /// to heroXp do not change it.
    /// </summary>
    private int level;

    /// <summary>
    /// Passes -1 and null as the owner. CreateHero reads these as no owner, since it copies the
    /// owner id only when it is above zero and the name only when it is non-null.
    /// </summary>
    public MarchHero(long uid, string name, long heroXp, int icon) :
        this(uid, name, heroXp, icon, -1, null) {
    }

    public MarchHero(long uid, string name, long heroXp, int icon, long ownerUid, string ownerName) {
        this.uid = uid;
        this.name = name;
        this.heroXp = heroXp;
        this.icon = icon;
        this.ownerUid = ownerUid;
        this.ownerName = ownerName;
        this.level = CalculateLevel();
    }

    private int CalculateLevel() {
        HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
        return HeroUtils.CalculateLevel(heroMold, heroXp);
    }

    public int GetLevel() {
        return this.level;
    }

    public long GetPower() {
        HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
        // The cached level is used directly as the index into the mold's levels.
        HeroLevelMold heroLevelMold = heroMold.levels[level];
        return heroLevelMold.power;
    }

    public Hero CreateHero(bool warning = true) {
        if (warning) {
            LogUtils.LogWarning("Unable to find hero, creating a hero from notification");
        }
        HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
        Hero hero = (Hero) heroMold;
        hero.UniqueIdObject.SetUniqueId(uid);
        hero.SetXpWithoutLevelUp(heroXp);
        hero.Icon = icon;
        hero.Name = name;

        if (ownerUid > 0) {
            hero.OwnerUniqueId = ownerUid;
        }
        if (ownerName != null) {
            hero.NetworkOwnerName = ownerName;
        }
        return hero;
    }
}
