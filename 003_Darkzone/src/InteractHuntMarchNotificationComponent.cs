/*
 * Builds the hunt march notification card from the hunt prefab. The title pairs an attacked or
 * defeated phrase with the hunted location's mold name, followed by the chain, the damage, the
 * experience and, while the monster still has health, the remaining health with its percentage.
 * AddHuntingHero puts the hero thumbnail in the units area. AddRewardIcons scales each reward and
 * hero reward by the chain value, doubled when doubleRewards is set, and a defeated monster also
 * adds the location mold's own reward through AddDestructionRewardIcons. The counts these calls
 * return add up to the number in the rewards header, and zero hides the rewards section.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using MeltaTro;
using MeltaTro.Data;
using MeltaTro.Localization;
using MeltaTro.Scene;
using MeltaTro.UI;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class InteractHuntMarchNotificationComponent : MarchNotificationComponent<InteractHuntMarchNotification>
{
        [Translate("Chain:")]
        public const string chainText = "hunt_notification_chain";
        [Translate("Hero:")]
        public const string heroText = "hunt_notification_hero";
        [Translate("Damage Done:")]
        public const string damageDoneText = "hunt_notification_damage_done";
        [Translate("Health Remaining:")]
        public const string healthRemainingText = "hunt_notification_health_remaining";
        [Translate("Your Hero Attacked")]
        public const string heroAttackedText = "hunt_notification_hero_attacked";
        [Translate("Your Hero Defeated")]
        public const string heroDefeatedText = "hunt_notification_hero_defeated";
        [Translate("Experience Gained:")]
        public const string experienceEarnedText = "hunt_notification_experience_earned";
        [Translate("xp")]
        public const string experienceXPText = "hunt_notification_experience_xp";
        /// <summary>
        /// Get the notification object from a data object.
        /// </summary>
	  public override GameObject GetNotificationUI(InteractHuntMarchNotification notificationData, Transform transform)
    {
      // Instantiate the notification
      GameObject notification = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.interactHuntNotificationPrefab, transform);
      // The hunt prefab carries a ComponentPanelHuntMarchNotification, and the same panel is
      // handed to the helpers below that take a ComponentPanelMarchNotification.
      ComponentPanelHuntMarchNotification cpbsr = notification.GetComponent<ComponentPanelHuntMarchNotification>();

      // The mold is looked up once and reused for the title and for the destruction rewards.
      // GetHealthRemainingString does its own lookup of the same subtype.
      LocationMold mold = MoldManager.Get().GetMold<LocationMold>(notificationData.locationSubtype);

      // A healthRemaining above zero picks the attacked text, and zero or below picks the defeated
      // text. The same test later decides whether the health line is shown and whether destruction
      // rewards are added.
      string outcomeText = notificationData.healthRemaining > 0 ? heroAttackedText.GetScriptLanguageEntry() : heroDefeatedText.GetScriptLanguageEntry();

      cpbsr.title.text = outcomeText + " " + mold.name.GetServerLanguageEntry();
      // The time_ago entry is used as a format string, and its placeholder receives the time
      // elapsed since the notification was sent.
      cpbsr.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notificationData.notification.SentTime));

      // Unread notifications get a bold, highlighted time label and the new indicator. Read ones
      // keep whatever the prefab sets, since nothing here resets these fields.
      if (!notificationData.notification.Read)
      {
        cpbsr.timeLabel.fontStyle = FontStyle.Bold;
        cpbsr.timeLabel.color = TextUtils.highlightedColor;
        cpbsr.newIndicator.gameObject.SetActive(true);
      }

      // The chain is shown as a raw number, while damage and experience go through
      // LargeValueFormat.
      cpbsr.chainValue.text = chainText.GetScriptLanguageEntry() + " " + notificationData.chain;
      cpbsr.damageText.text = damageDoneText.GetScriptLanguageEntry() + " " + CostUtils.LargeValueFormat(notificationData.damage);
      cpbsr.experienceGained.text = experienceEarnedText.GetScriptLanguageEntry() + " " + CostUtils.LargeValueFormat(notificationData.xpEarned) + " " + experienceXPText.GetScriptLanguageEntry();

      if (notificationData.healthRemaining > 0)
      {
          cpbsr.healthRemainingText.gameObject.SetActive(true);
          cpbsr.healthRemainingText.text = GetHealthRemainingString(notificationData.locationSubtype, notificationData.healthRemaining);
      }
      else
      {
          cpbsr.healthRemainingText.gameObject.SetActive(false);
      }

      // The hero fills the units area under the hero label. Hunt cards show no unit list and no
      // unit count.
      AddHuntingHero(cpbsr, notificationData.hero);

      // rewardIcons stays 0 when both rewards are null, so the collapsed card also hides its
      // rewards section below.
      int rewardIcons = 0;
      // Extra data for rewards
      if (notificationData.reward == null && notificationData.heroReward == null)
      {
        cpbsr.SetExpanded(false);
      }
      else
      {
        // The first call assigns and each later one adds. Example: at chain 2 without double
        // rewards, a reward with one item and hero XP adds 2 + 1. If the monster is defeated and
        // its mold reward has one item, that adds 1 more, so the header shows (4), assuming the
        // currency calls add nothing.
        if (notificationData.reward != null)
          rewardIcons = AddRewardIcons(cpbsr, notificationData.reward, notificationData.chain, notificationData.doubleRewards);
        if (notificationData.heroReward != null)
          rewardIcons += AddRewardIcons(cpbsr, notificationData.heroReward, notificationData.chain, notificationData.doubleRewards);
        if (notificationData.healthRemaining <= 0)
          rewardIcons += AddDestructionRewardIcons(cpbsr, mold);
      }

      cpbsr.startCoords.text = "(" + notificationData.startX + ", " + notificationData.startY + ")";
      cpbsr.targetCoords.text = "(" + notificationData.destinationX + ", " + notificationData.destinationY + ")";

      cpbsr.marchRewardsHeader.text = rewardsListTitle.GetScriptLanguageEntry() + " <color=#9AD5FE><b>(" + rewardIcons + ")</b></color>";
      cpbsr.marchRewardsSection.SetActive(rewardIcons > 0);

      // The intent icon is set last through SetMarchIntentIcon. This card does not go through
      // SetMarchNotificationData as the gather, rally, secure and transfer cards do.
      SetMarchIntentIcon(notificationData, cpbsr, notificationData.intent);

      return notification;
    }

    /// <summary>
    /// Reads the location's monster_health as the full health. It returns the label, the formatted
    /// remaining health and that health's share of the full health as a percentage with two
    /// decimals.
    /// </summary>
    private string GetHealthRemainingString(string locationSubtype, int healthRemaining)
    {
        LocationMold mold = MoldManager.Get().GetMold<LocationMold>(locationSubtype);
        int initialHealth = mold.monster_health;

        // Example: 2500 left of 10000 gives 0.25 * 100 = 25, shown as (25.00%). The cast to float
        // stops the division from truncating to 0.
        float percentage = ((float)healthRemaining / initialHealth) * 100;

        return healthRemainingText.GetScriptLanguageEntry() + " " + CostUtils.LargeValueFormat(healthRemaining) + " (" + percentage.ToString("n2") + "%)";
    }

        /// <summary>
        /// Fills the units area with the hero. The header always becomes the hero label, but only a
        /// non-null marchHero adds an item. That item reuses the reward prefab with its text
        /// cleared and shows the thumbnail for the hero's icon cast to HeroAvatarType.
        /// </summary>
        public void AddHuntingHero(ComponentPanelMarchNotification marchNotification, MarchHero marchHero)
        {
            marchNotification.marchUnitsHeader.text = heroText.GetScriptLanguageEntry();

            if (marchHero != null)
            {
                GameObject rewardObject = UnityUtils.Instantiate2D(
                    marchNotification.rewardPrefab,
                    marchNotification.marchUnitsContainer.gameObject);

                RewardItemPanel rewardItemPanel = rewardObject.GetComponent<RewardItemPanel>();
                rewardItemPanel.rewardText.text = string.Empty;

                var spriteRes = ResourceManager.GetHeroThumbnailSpriteResource(
                    EnumUtils.GetHeroThumbnailAvatarSpriteName(
                        (HeroAvatarType) marchHero.icon));
                AspectRatioFitter aspcts = marchNotification.icon.GetComponent<AspectRatioFitter>();
                aspcts = rewardItemPanel.rewardIcon.GetComponent<AspectRatioFitter>();
                // The aspect ratio is the sprite bounds' width over height. A sprite twice as wide
                // as it is tall gets 2, so the icon keeps its proportions.
                aspcts.aspectRatio = spriteRes.bounds.size.x/spriteRes.bounds.size.y;
                rewardItemPanel.rewardIcon.sprite = spriteRes;

                // The icon is shrunk by the inherited IconScale and then placed 4.3 units up on
                // its anchor, the same adjustment the hero XP icons below receive.
                rewardItemPanel.rewardIcon.transform.localScale /= IconScale;

                float y = 4.3f;
                rewardItemPanel.rewardIcon.rectTransform.anchoredPosition = new Vector2(0, y);
            }
        }

        /// <summary>
        /// Adds the location mold's own reward, which is used for a defeated monster. Each item
        /// shows its quantity unscaled and counts 1, and a positive HeroXpGain adds one XP icon
        /// that counts 1. Currency rewards add whatever AddCurrencyRewardList returns, and the
        /// total goes to the rewards header.
        /// </summary>
        public int AddDestructionRewardIcons(ComponentPanelMarchNotification marchNotification, LocationMold locationMold)
        {
            int quantity = 0;

            MeltaTro.Data.Reward reward = (MeltaTro.Data.Reward)locationMold.reward;

            List<MeltaTro.Data.Item> items = reward.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                MeltaTro.Data.Item item = items[i];

                GameObject galleryItem = UnityUtils.Instantiate2D(
                    marchNotification.rewardPrefab,
                    marchNotification.marchRewardsContainer.gameObject);

                RewardItemPanel rewardItemPanel = galleryItem.GetComponent<RewardItemPanel>();
                rewardItemPanel.rewardText.text = TextUtils.DisplayShortenedValue(item.Quantity);
                rewardItemPanel.SetGameData(item);

                // The icon sprite comes from the item type derived from the item's subtype.
                Sprite icon = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
                AspectRatioFitter aspcts = marchNotification.icon.GetComponent<AspectRatioFitter>();
                aspcts = rewardItemPanel.rewardIcon.GetComponent<AspectRatioFitter>();
                aspcts.aspectRatio = icon.bounds.size.x/icon.bounds.size.y;
                rewardItemPanel.rewardIcon.sprite = icon;

                rewardItemPanel.rewardIcon.transform.localScale /= IconScale;

                quantity += 1;
            }

            // Add hero xp gain if applicable
            if (reward.HeroXpGain > 0)
            {
                GameObject galleryItem = UnityUtils.Instantiate2D(
                    marchNotification.rewardPrefab,
                    marchNotification.marchRewardsContainer.gameObject);

                RewardItemPanel rewardItemPanel = galleryItem.GetComponent<RewardItemPanel>();
                rewardItemPanel.InitHeroXp(reward.HeroXpGain);

                var spriteRes = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
                AspectRatioFitter aspcts = marchNotification.icon.GetComponent<AspectRatioFitter>();
                aspcts = rewardItemPanel.rewardIcon.GetComponent<AspectRatioFitter>();
                aspcts.aspectRatio = spriteRes.bounds.size.x/spriteRes.bounds.size.y;
                rewardItemPanel.rewardIcon.sprite = spriteRes;

                rewardItemPanel.rewardIcon.transform.localScale /= IconScale;

                float y = 4.3f;
                rewardItemPanel.rewardIcon.rectTransform.anchoredPosition = new Vector2(0, y);

                quantity += 1;
            }

            // Currency rewards
            quantity += AddCurrencyRewardList(marchNotification, reward.GetCurrencies(), 1);

            return quantity;
        }

        /// <summary>
        /// Adds one reward's items, hero XP and currencies to the rewards area. Items and XP are
        /// scaled by the chain value, times 2 when doubleRewards is set, and the method returns the
        /// amount to add to the rewards header count.
        /// </summary>
        public int AddRewardIcons(ComponentPanelMarchNotification marchNotification, MeltaTro.Data.Reward reward, int chainValue, bool doubleRewards)
        {
            int quantity = 0;

            int multiplier = doubleRewards ? 2 : 1;
            // Example: chain 3 with doubleRewards gives 6, so an item of quantity 50 shows 300. A
            // chain of 0 makes every shown amount 0 and adds nothing to the count per item.
            int totalMultiplier = chainValue * multiplier;

            List<MeltaTro.Data.Item> items = reward.GetItems();
            for (int i = 0; i < items.Count; i++)
            {
                MeltaTro.Data.Item item = items[i];

                GameObject galleryItem = UnityUtils.Instantiate2D(
                    marchNotification.rewardPrefab,
                    marchNotification.marchRewardsContainer.gameObject);

                RewardItemPanel rewardItemPanel = galleryItem.GetComponent<RewardItemPanel>();
                rewardItemPanel.rewardText.text = TextUtils.DisplayShortenedValue(item.Quantity * totalMultiplier);
                rewardItemPanel.SetGameData(item);

                Sprite icon = SpriteUtils.GetSprite(EnumUtils.GetItemTypeFromSubtype(item.Subtype));
                AspectRatioFitter aspcts = marchNotification.icon.GetComponent<AspectRatioFitter>();
                aspcts = rewardItemPanel.rewardIcon.GetComponent<AspectRatioFitter>();
                aspcts.aspectRatio = icon.bounds.size.x/icon.bounds.size.y;
                rewardItemPanel.rewardIcon.sprite = icon;

                rewardItemPanel.rewardIcon.transform.localScale /= IconScale;

                // Each item adds totalMultiplier to the count rather than 1. At chain 3 with
                // double rewards, one item raises the header number by 6, while the XP icon below
                // still adds 1.
                quantity += totalMultiplier;
            }
            // Add hero xp gain if applicable
            if (reward.HeroXpGain > 0)
            {
                GameObject galleryItem = UnityUtils.Instantiate2D(
                    marchNotification.rewardPrefab,
                    marchNotification.marchRewardsContainer.gameObject);

                RewardItemPanel rewardItemPanel = galleryItem.GetComponent<RewardItemPanel>();
                // Hero XP is scaled by the same multiplier, so 40 XP at chain 3 with double
                // rewards shows 240.
                rewardItemPanel.InitHeroXp(reward.HeroXpGain * totalMultiplier);

                var spriteRes = ResourceManager.GetRewardSpriteResource("icon_reward_xp");
                AspectRatioFitter aspcts = marchNotification.icon.GetComponent<AspectRatioFitter>();
                aspcts = rewardItemPanel.rewardIcon.GetComponent<AspectRatioFitter>();
                aspcts.aspectRatio = spriteRes.bounds.size.x/spriteRes.bounds.size.y;
                rewardItemPanel.rewardIcon.sprite = spriteRes;

                rewardItemPanel.rewardIcon.transform.localScale /= IconScale;

                float y = 4.3f;
                rewardItemPanel.rewardIcon.rectTransform.anchoredPosition = new Vector2(0, y);

                quantity += 1;
            }

            // Currency rewards
            quantity += AddCurrencyRewardList(marchNotification, reward.GetCurrencies(), 1);

            // The currencies were passed a last argument of 1 rather than totalMultiplier, so the
            // chain and double multipliers are not handed to them.
            return quantity;
        }
	}
