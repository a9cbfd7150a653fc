/*
 * Binds one march hero to a combat HUD panel. SetMarchHero must come first, since every display
 * and health method reads that hero. Starting health comes from the default hero mold's level
 * table. Damage is tracked against that starting value, while final health is only stored for
 * callers.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;

public class CombatHero : MonoBehaviour
{
    public Image heroImage;

    public Slider heroHealth;

    public Text heroLevel;

    public Text heroName;

    public Image backgroundImage;

    public Image sliderBackgroundImage;

    public Image hudLevelImage;

    public Image heroNameBackgroundImage;

    private long initialHealth;

    private long finalHealth;

    private long currentHealth;

    private MarchHero hero;

    public void SetMarchHero(MarchHero hero)
    {
        this.hero = hero;
    }

    public void SetHeroImage()
    {
        long iconNumeral = hero.icon;
        HeroAvatarType heroAvatarType = (HeroAvatarType)((int)iconNumeral);
        heroImage.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(heroAvatarType));
    }

    public void SetInitialHealth()
    {
        HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
        // The level table is indexed directly by the hero's level, so the mold must hold an entry
        // for that level.
        HeroLevelMold heroLevelMold = heroMold.levels[ hero.GetLevel()];
        this.initialHealth = this.currentHealth = heroLevelMold.GetHealth();
        this.heroHealth.value = 1;
    }

    public void SetFinalHealth(long finalHealth)
    {
        this.finalHealth = finalHealth;
    }

    public void AddDamage(long damage)
    {
        // Damage is subtracted from initial health, not current, so each call replaces the last
        // rather than adding up: with initial 1000, AddDamage(300) then AddDamage(500) leaves 500.
        this.currentHealth = this.initialHealth - damage;
    }

    public long GetInitialHealth()
    {
        return this.initialHealth;
    }

    public long GetFinalHealth()
    {
        return this.finalHealth;
    }

    public long GetCurrentHealth()
    {
        return this.currentHealth;
    }

    public void DisplayHeroLevel()
    {
        string heroLevelText = this.hero.GetLevel().ToString();
        this.heroLevel.text = heroLevelText;
    }

    public void DisplayHeroName()
    {
        string heroName = this.hero.name;
        this.heroName.text = heroName;
    }
}
