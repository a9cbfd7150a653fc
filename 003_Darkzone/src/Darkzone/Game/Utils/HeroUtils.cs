/*
 * Hero actions and calculations for the current player. Some methods move a hero onto the home
 * city's dead list, or out of a hospital and back to a hero structure, firing hero events as they
 * go. Others validate skill upgrades against mold levels, requirements and skill points, or
 * convert XP into a level, a slider fraction or a short label. Level-ups trigger sound, a counter
 * update, analytics and UI. Level data comes from molds fetched through MoldManager.
 */
using System.Collections.Generic;
using Darkzone.Analytics;
using Darkzone.Game.Data;
using Darkzone.Game.Data.Json;
using Darkzone.Game.Data.Raw;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Data;

using Object = UnityEngine.Object;
#pragma warning disable 0219
#pragma warning disable 0414

namespace Darkzone.Game.Utils
{
    public static class HeroUtils
    {
        /// <summary>
        /// Fails without side effects when there is no current player, controller or home city.
        /// Otherwise the Executed event fires before the hero is added to the home's dead heroes,
        /// so listeners run while the hero is not yet on that list.
        /// </summary>
        public static bool Execute(Hero hero)
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null || player.Controller == null)
            {
                return false;
            }

            City home = player.GetHome();
            if (home == null)
            {
                LogUtils.LogError("Execute was unable to find home city");
                return false;
            }
            PlayerController.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Executed));

            home.AddDeadHero(hero);
            return true;
        }

        /// <summary>
        /// Revives whichever hero the home city's hospital holds, not one chosen by the caller. Its
        /// ReturnTime is cleared and it moves to the primary hero structure. If no such structure
        /// exists this is only logged, yet the Revived and Stationed events still fire in that
        /// order and the call returns true.
        /// </summary>
        public static bool Revive()
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null || player.Controller == null)
            {
                return false;
            }

            City home = player.GetHome();
            if (home == null)
            {
                LogUtils.LogError("Revive was unable to find home city");
                return false;
            }

            Structure hospital = home.GetHospitalContainingHero();
            if (hospital != null)
            {
                Hero hero = hospital.GetHero();
                hero.ReturnTime = 0;
                hospital.RemoveHero(hero);
                Structure herostructure = home.GetPrimaryHeroStructure();

                if (herostructure != null)
                {
                    herostructure.AddHero(hero);
                }
                else
                {
                    LogUtils.LogWarning("Unable to find a hero structure.");
                }

                PlayerController.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Revived));
                PlayerController.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Stationed));

                return true;
            }
            else
            {
                LogUtils.LogWarning("Unable to find hospital that contains a hero to revive.");
                return false;
            }
        }

        /* Hero Skill Helpers */
        public static int NumberOfLevelsInSkill(HeroSkillType heroSkillType)
        {
            string subtype = EnumUtils.GetHeroSkillSubtype(heroSkillType);
            if (subtype == null)
            {
                LogUtils.LogWarning("SkillSubType: " + heroSkillType);
            }
            HeroSkillMold skillMold = MoldManager.Get().GetMold<HeroSkillMold>(subtype);
            if (skillMold == null)
            {
                LogUtils.LogWarning("Skill Name : " + subtype);
            }

            // The levels array includes a level 0 entry, so a mold with 6 entries reports 5
            // levels.
            int levels = skillMold.levels.Length;

            // Decrement 1 for 'Level 0'
            return levels - 1;
        }

        public static HeroSkillValidationResult ValidateUpgrade(HeroSkillType heroSkillType)
        {
            return ValidateUpgrade(EnumUtils.GetHeroSkillSubtype(heroSkillType));
        }

        /// <summary>
        /// Results are checked in this order: Error when the mold has fewer than 2 levels;
        /// UpgradeLevelReached when a learned skill has no next level; RequirementsNotMet on the
        /// first unmet requirement of the target level; NotEnoughSkillPoints when the hero has zero
        /// points; otherwise Success.
        /// </summary>
        public static HeroSkillValidationResult ValidateUpgrade(string heroSkillSubtype)
        {
            Player player = Player.GetCurrentPlayer();
            Hero hero = player.GetHero();
            HeroSkill skill = hero.GetSkills().Get(heroSkillSubtype);
            HeroSkillMold mold = MoldManager.Get().GetMold<HeroSkillMold>(heroSkillSubtype);
            if (mold.levels == null || mold.levels.Length < 2)
            {
                return HeroSkillValidationResult.Error;
            }
            if (skill != null && skill.GetLevelAt(skill.Level + 1) == null)
            {
                return HeroSkillValidationResult.UpgradeLevelReached;
            }
            // Requirements are read from the level after the skill's current one, or level 1 if not learned.
            HeroSkillLevel level = (HeroSkillLevel) mold.levels[skill != null ? skill.Level + 1 : 1];
            List<Requirement> upgradeRequirements = level.GetUpgradeRequirements();
            if (upgradeRequirements != null)
            {
                for (int i = 0; i < upgradeRequirements.Count; i++)
                {
                    Requirement requirement = upgradeRequirements[i];
                    City home = player.GetHome();
                    if (!requirement.CheckRequirementMet(player, home))
                    {
                        return HeroSkillValidationResult.RequirementsNotMet;
                    }
                }
            }
            int availablepoints = hero.GetAvailableSkillPoints();
            if (availablepoints == 0)
            {
                return HeroSkillValidationResult.NotEnoughSkillPoints;
            }
            return HeroSkillValidationResult.Success;
        }
        
        /// <summary>
        /// Returns current over maximum, clamped to the range 0.01 to 0.99. For example, 5 of 1000
        /// gives 0.005, which becomes 0.01, and 995 of 1000 gives 0.995, which becomes 0.99. Values
        /// from 0.01 up to just under 0.011 are also set to 0.01.
        /// </summary>
        public static float UpdateHeroXPSlider(long currentXPValue, long maximumXPValue)
        {
            float sliderValue = (float) currentXPValue / (float) maximumXPValue;
            if (sliderValue < 0.011f)
            {
                sliderValue = 0.01f;
            }
            else if (sliderValue > 0.99f)
            {
                sliderValue = 0.99f;
            }
            return sliderValue;
        }

        public static int CalculateLevel(long xp)
        {
            HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);
            return CalculateLevel(heroMold, xp);
        }

        /// <summary>
        /// Returns the highest level index whose xp_required is at or below xp, or 0 for a null
        /// mold or missing levels. With xp_required values of 0, 100 and 300, an xp of 150 gives
        /// level 1 and an xp of 300 gives level 2.
        /// </summary>
        public static int CalculateLevel(HeroMold mold, long xp)
        {
            if (mold == null)
            {
                LogUtils.LogError("Error calculating mold, null HeroMold!");
                return 0;
            }
            if (mold.levels == null)
            {
                LogUtils.LogError("Error calculating mold, HeroMold has no levels [mold.xp=" + mold.xp + ", xp=" + xp + "]!");
                return 0;
            }
            int level = 0;
            for (int i = 0; i < mold.levels.Length; i++)
            {
                HeroLevelMold currentlevelmold = mold.levels[i];
                if (xp >= currentlevelmold.xp_required && level < i)
                {
                    level = i;
                }
            }
            return level;
        }
        /// <summary>
        /// Values from 1 to 999,999 become thousands with one decimal, so 500 shows as "0.5k" and
        /// 1,500 as "1.5k". Values from 1,000,000 up become millions with two decimals, so
        /// 2,500,000 shows as "2.50m". Zero and negative values are printed as plain numbers.
        /// </summary>
        public static string DisplayShortenedXP(long value)
        {
            string text;
            if (value >= 1 && value < 1000000)
            {
                float xpValue = value;
                xpValue /= 1000f;
                text = xpValue.ToString("F1") + "k";
            }
            else if (value >= 1000000)
            {
                float xpValue = value;
                xpValue /= 1000000f;
                text = xpValue.ToString("F2") + "m";
            }
            else
            {
                text = value.ToString();
            }
            return text;
        }

        /// <summary>
        /// The counter and analytics both receive newLevel - oldLevel, so a jump from level 3 to 5
        /// adds 2 to "hero_levelups". Each side effect is skipped when its singleton is absent, and
        /// the panel is shown with the new level.
        /// </summary>
        public static void OnLevelUp(Hero hero, int oldLevel, int newLevel)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlayHeroLevelUpSFX();
                SoundManager.instance.PlayHeroLevelUpVoiceFX();
            }

            // increment the counter
            var player = Player.GetCurrentPlayer();
            if (player != null)
            {
                player.AdjustCounter("hero_levelups", newLevel - oldLevel);
            }

            var analytics = AnalyticsManager.instance;
            if (analytics != null)
            {
                analytics.SendHeroLevelChange(newLevel, (newLevel - oldLevel));
            }

            // Handle UI Stuff

            UIController uiController = UIController.GetUIController();
            if (uiController != null)
            {
                HeroLevelUpPanel panel = UIController.GetUIController().mainHudPanel.heroLevelUpPanel;
                panel.Show(newLevel);
            }
        }
    }
}
