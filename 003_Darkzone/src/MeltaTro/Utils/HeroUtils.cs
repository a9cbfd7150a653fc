/*
 * Handles the current player's hero lifecycle and skill rules. Execution and revival move the hero
 * between city structures and fire hero events. Skill upgrades are validated against mold data,
 * and XP is turned into levels, slider fractions and short labels. Execute and Revive need a
 * current player with a controller and a home city, and return false otherwise. OnLevelUp and
 * OnExpEarned update player counters alongside sound, analytics and UI feedback.
 */
using BelsaNex.ClientUnity;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Data;

namespace MeltaTro.Utils
{
    public static class HeroUtils
    {
        public static bool Execute(Hero hero)
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null || player.Controller == null)
                return false;

            City city = player.GetHome();
            if (city == null)
            {
                LogUtils.LogError("Execute was unable to find home city");
                return false;
            }

            // The Executed event fires before the hero is added to the city's dead heroes.
            PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Executed));
            city.AddDeadHero(hero);
            return true;
        }

        public static bool Revive()
        {
            Player player = Player.GetCurrentPlayer();
            if (player == null || player.Controller == null)
                return false;

            City city = player.GetHome();
            if (city == null)
            {
                LogUtils.LogError("Revive was unable to find home city");
                return false;
            }

            Structure hospital = city.GetHospitalContainingHero();
            if (hospital != null)
            {
                Hero hero = hospital.GetHero();
                // ReturnTime is cleared before the hero leaves the hospital and is stationed in
                // the primary hero structure.
                hero.ReturnTime = 0;
                hospital.RemoveHero(hero);
                Structure heroStructure = city.GetPrimaryHeroStructure();
                if (heroStructure != null)
                {
                    heroStructure.AddHero(hero);
                }
                else
                    LogUtils.LogWarning("Unable to find a hero structure.");
                // Both events fire even when no hero structure was found, in which case the hero
                // is left in no structure.
                PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Revived));
                PlayerEvents.FireHeroEvent(new HeroEventArgs(hero, HeroEventArgs.HeroEventType.Stationed));
                return true;
            }

            LogUtils.LogWarning("Unable to find hospital that contains a hero to revive.");

            return false;
        }

        /// <summary>
        /// Entry 0 of the levels array is not counted, so a mold with 6 level entries reports 5.
        /// </summary>
        public static int NumberOfLevelsInSkill(HeroSkillType heroSkillType)
        {
            string skillSubtype = EnumUtils.GetHeroSkillSubtype(heroSkillType);
            if (skillSubtype == null)
                LogUtils.LogWarning("SkillSubType: " + heroSkillType);

            HeroSkillMold heroSkillMold = MoldManager.Get().GetMold<HeroSkillMold>(skillSubtype);
            if (heroSkillMold == null)
                LogUtils.LogWarning("Skill Name : " + skillSubtype);
            int levels = heroSkillMold.levels.Length;

            return levels - 1;
        }

        public static HeroSkillValidationResult ValidateUpgrade(HeroSkillType heroSkillType)
        {
            return ValidateUpgrade(EnumUtils.GetHeroSkillSubtype(heroSkillType));
        }

        /// <summary>
        /// Checks run in a fixed order: mold levels, max level reached, requirements of the next level,
        /// then skill points; the first failure is returned.
        /// </summary>
        public static HeroSkillValidationResult ValidateUpgrade(string heroSkillSubtype)
        {
            Player player = Player.GetCurrentPlayer();
            Hero hero = player.GetHero();
            HeroSkill heroSkill = hero.GetSkills().Get(heroSkillSubtype);
            HeroSkillMold heroSkillMold = MoldManager.Get().GetMold<HeroSkillMold>(heroSkillSubtype);

            // Fewer than two entries means there is no level above the base to upgrade to.
            if (heroSkillMold.levels == null || heroSkillMold.levels.Length < 2)
                return HeroSkillValidationResult.Error;

            // A skill the hero already has, whose next level does not exist, is at its maximum.
            if (heroSkill != null && heroSkill.GetLevelAt(heroSkill.Level + 1) == null)
                return HeroSkillValidationResult.UpgradeLevelReached;

            // Reads the requirements of the level after the hero's current skill level, or levels[1]
            // for a skill the hero does not have yet.
            HeroSkillLevel nextLevelMold = (HeroSkillLevel)heroSkillMold.levels[heroSkill != null ? heroSkill.Level + 1 : 1];
            List<Requirement> reqs = nextLevelMold.GetUpgradeRequirements();
            if (reqs != null)
            {
                for (int i = 0; i < reqs.Count; i++)
                {
                    Requirement requirement = reqs[i];
                    City city = player.GetHome();
                    if (!requirement.CheckRequirementMet(player, city))
                    {
                        return HeroSkillValidationResult.RequirementsNotMet;
                    }
                }
            }

            // General-category skills spend general skill points; every other category spends
            // monster skill points. Only a count of exactly zero blocks the upgrade.
            int availableSkillPoints = heroSkillMold.category.subtype.Equals(EnumUtils.GetHeroSkillCategorySubtypeFromType(HeroSkillCategoryType.General))
                                        ? hero.GetAvailableGeneralSkillPoints()
                                        : hero.GetAvailableMonsterSkillPoints();

            if (availableSkillPoints == 0)
                return HeroSkillValidationResult.NotEnoughSkillPoints;

            return HeroSkillValidationResult.Success;
        }

        public static float UpdateHeroXPSlider(long currentXPValue, long maximumXPValue)
        {
            // Casting to float first gives a fractional result instead of integer division.
            float sliderValue = (float)currentXPValue / maximumXPValue;

            const float SliderMinimum = 0.01f;
            const float SliderMaximum = 0.99f;

            /*
             * this code is for handling the UI progress bar
             * the progress bar doesn't operate well at the very beginning and
             * the very end of the progress bar, so we want to clamp the value
             * to be a little bit open on both ends.
             */
            if (sliderValue < 0.011f)
            {
                // Values below 0.011 are raised to 0.01, so 5 of 1000 gives 0.005 and becomes
                // 0.01. At the top, 995 of 1000 gives 0.995 and is lowered to 0.99.
                sliderValue = SliderMinimum;
            }
            else if (sliderValue > 0.99)
            {
                sliderValue = SliderMaximum;
            }

            return sliderValue;
        }

        public static int CalculateLevel(long xp)
        {
            HeroMold heroMold = MoldManager.Get().GetMold<HeroMold>(Hero.DefaultHeroSubtype);

            return CalculateLevel(heroMold, xp);
        }

        /// <summary>
        /// Returns the highest level index whose xp_required the xp meets: requirements 0, 100 and
        /// 250 with 120 XP give level 1. A null mold or null levels log an error and return 0.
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

            for (int i = 0; i < mold.levels.Length; ++i)
            {
                HeroLevelMold heroLevelMold = mold.levels[i];
                // Because i only grows, the level < i guard simply keeps the last index that
                // qualifies.
                if (xp >= heroLevelMold.xp_required && level < i)
                {
                    level = i;
                }
            }

            return level;
        }

        /// <summary>
        /// Values from 1,000 up to a million get one decimal and "k", so 1500 gives "1.5k". Values
        /// from a million get two decimals and "m", so 2345678 gives "2.35m". Smaller or negative
        /// values print as plain integers, and the decimal separator follows the current culture.
        /// </summary>
        public static string DisplayShortenedXP(long value)
        {
            string newValue;
            //the shortened version uses decimals and "k"/"m".
            if (value >= 1000 && value < 1000000)
            {
                float tempVal = value;
                tempVal /= 1000;
                newValue = tempVal.ToString("F1") + "k";
            }
            else if (value >= 1000000)
            {
                float tempVal = value;
                tempVal /= 1000000;
                newValue = tempVal.ToString("F2") + "m";
            }
            else
            {
                newValue = value.ToString();
            }
            return newValue;
        }

        public static void OnLevelUp(Hero hero, int oldLevel, int newLevel)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlayHeroLevelUpSFX();
                SoundManager.instance.PlayHeroLevelUpVoiceFX();
            }
            Player player = Player.GetCurrentPlayer();
            if (player != null)
            {
                // The counter grows by the number of levels gained, which can be more than one.
                player.AdjustCounter("hero_levelups", (newLevel - oldLevel));
            }

            Analytics.AnalyticsEventsManager.Get().SendHeroLevelChange(newLevel, (newLevel - oldLevel));

            UIController uiController = UIController.GetUIController();
            if (uiController != null)
            {
                HeroLevelUpPanel panel = UIController.GetUIController().mainHudPanel.heroLevelUpPanel;
                panel.Show(newLevel);
            }
        }
        public static void OnExpEarned(Hero hero, int expEarned)
        {
            Player player = Player.GetCurrentPlayer();
            if (player != null)
            {
                // Adds the earned XP to the player's running counter; nothing is recorded without
                // a current player.
                player.AdjustCounter("hero_xp_earned", expEarned);
            }
        }
    }
}
