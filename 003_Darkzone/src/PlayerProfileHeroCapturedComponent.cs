/*
 * Fills one captured-hero row of a profile: Init loads the hero's thumbnail sprite, shows its name
 * after a rank prefix derived from its computed level, and shows the owner's name, adding a
 * colored alliance tag when the owner belongs to an alliance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileHeroCapturedComponent : MonoBehaviour
{
    public Image heroAvatar;

    public Text heroName;

    public Text heroOwner;

    public void Init(MeltaTro.Data.Hero hero)
    {
        //Update Sprite
        HeroAvatarType heroThumbnailIndex;
        // A negative icon id falls back to enum value 0, so an Icon of -2 loads the same sprite as
        // icon 0.
        if (hero.Icon < 0)
            heroThumbnailIndex = 0;
        else
            heroThumbnailIndex = (HeroAvatarType) hero.Icon;

        string heroThumbnailSpriteName = EnumUtils.GetHeroThumbnailAvatarSpriteName(heroThumbnailIndex);
        heroAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(heroThumbnailSpriteName);

        //Update Text
        int level = hero.CalculateLevel();
        HeroRankType rankPrefix = EnumUtils.GetHeroRankPrefixFromLevel(level);
        string rankPrefixString = MeltaTro.Scene.GameScene.GetHeroRank(rankPrefix);

        heroName.text = rankPrefixString + " " + hero.Name;

        // An alliance UID of -1 leaves the plain owner name; otherwise owner N with tag T reads "N
        // (T)", with only " (T)" colored.
        if (hero.NetworkOwnerAllianceUID != -1)
        {
            string allianceColor = MeltaTro.Utils.AllianceUtils.AllianceColorHex(MeltaTro.Data.Player.GetCurrentPlayer(), hero.NetworkOwnerAllianceTag);

            heroOwner.text = hero.NetworkOwnerName + TextUtils.AddColorTags(
                " (" + hero.NetworkOwnerAllianceTag + ")",
                allianceColor);
        }
        else
        {
            heroOwner.text = hero.NetworkOwnerName;
        }
    }
}
