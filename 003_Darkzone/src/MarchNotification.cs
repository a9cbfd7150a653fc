/*
 * Turns march-related notification payloads into notification-list entries. MarchNotification
 * parses the flat key/value payload once, in its constructor: fixed keys give the march id,
 * intent, coordinates, owner and target, and prefix scans build the hero, the units and the
 * currencies. Subclasses build their UI in GetNotificationUI by instantiating a prefab under the
 * given transform and filling it, mostly through thin wrappers that forward to a new
 * MarchNotificationComponent on each call. The hero and unit counts these wrappers return are
 * summed for the units header and decide whether a section is shown. Some subclasses also add
 * currency rewards or alliance-colored text.
 */
using System.Collections.Generic;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using Darkzone.Localization;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using static UnityUtils;
using static CostUtils;
using static EnumUtils;
/// <summary>
/// A march notification: the march, its owner and target, and the units, currencies and hero it
/// carries. Units come as "unit_<subtype>" keys and currencies as "currency_<subtype>" keys, each
/// holding the quantity.
/// </summary>
public class MarchNotification : BaseNotification
{
	/// <summary>
	/// These constants are shared with MarchNotificationComponent, so both use the same
	/// localization keys for the list headers.
	/// </summary>
	public const string unitsListTitle = MarchNotificationComponent<MarchNotification>.unitsListTitle;
	public const string rewardsListTitle = MarchNotificationComponent<MarchNotification>.rewardsListTitle;

	public long marchId;
	public MarchIntent intent;
	public int startX;
	public int startY;
	public int destinationX;
	public int destinationY;
	public long ownerUid;
	public string ownerName;
	public int ownerIcon;
	public string allianceTag;
	public long targetOwnerUid;
	public string targetOwnerName;
	public int targetOwnerIcon;
	public string targetAllianceTag;
	public string locationSubtype;
	public string carrierSubtype;
	public int carrierLevel;
	public MarchHero hero;
	public List<Unit> units;
	public List<Currency> currencies;

	/// <summary>
	/// All fields are filled here, in declaration order. ParseUnits takes ownerUid, so the owner
	/// has to be parsed before the units.
	/// </summary>
	public MarchNotification(Notification notification) : base(notification)
	{
		marchId = ParseLong("id");
		intent = (MarchIntent)ParseInt("intent");
		startX = ParseInt("start_x");
		startY = ParseInt("start_y");
		destinationX = ParseInt("destination_x");
		destinationY = ParseInt("destination_y");
		ownerUid = ParseLong("owner_uid");
		ownerName = ParseString("owner_name");
		ownerIcon = ParseInt("owner_icon");
		allianceTag = ParseString("alliance_tag");
		targetOwnerUid = ParseLong("target_owner_uid");
		targetOwnerName = ParseString("target_owner_name");
		targetOwnerIcon = ParseInt("target_owner_icon");
		targetAllianceTag = ParseString("target_alliance_tag");
		// The location's subtype comes from the plain "subtype" key.
		locationSubtype = ParseString("subtype");
		carrierSubtype = ParseString("carrier_subtype");
		carrierLevel = ParseInt("carrier_level");
		// Each prefix drives a scan or a group lookup: "hero_" reads one hero, while "unit_" and
		// "currency_" collect every matching key into a list.
		hero = ParseHero("hero_");
		units = ParseUnits("unit_", ownerUid);
		currencies = ParseCurrencies("currency_");
	}

	/// <summary>
	/// The hero of the given key prefix ("hero_uid", "hero_name", ...); null when no uid is sent.
	/// </summary>
	protected MarchHero ParseHero(string prefix)
	{
		// Tests presence on the raw string: when ParseString gives null for the uid key, there is
		// no hero and the field stays null.
		if (ParseString(prefix + "uid") == null)
		{
			return null;
		}
		// With the uid present, the other keys under the prefix are parsed; prefix "hero_" reads
		// hero_uid, hero_name, hero_xp and hero_icon.
		return new MarchHero(ParseLong(prefix + "uid"), ParseString(prefix + "name"), ParseLong(prefix + "xp"), ParseInt(prefix + "icon"));
	}

	/// <summary>
	/// One unit for each "&lt;prefix&gt;&lt;subtype&gt;" key, in the order the keys came.
	/// </summary>
	protected List<Unit> ParseUnits(string prefix, long owner)
	{
		List<Unit> parsedUnits = new List<Unit>();
		// Walks the payload by index. notification[i] yields the i-th key, and ParseLong then
		// reads that key's value as the quantity.
		for (int i = 0; i < notification.Count(); i++)
		{
			string key = notification[i];
			// Keys starting with "unit_type_" also start with "unit_", so they are excluded here.
			// For example, key "unit_abc" gives subtype "abc", with the key's value as the count.
			if (key.StartsWith(prefix) && !key.StartsWith("unit_type_"))
			{
				Unit unit = Unit.Create(key.Substring(prefix.Length), owner, ParseLong(key));
				// Unit.Create can return null; such keys are dropped, so the list can be shorter
				// than the number of matching keys.
				if (unit != null)
				{
					parsedUnits.Add(unit);
				}
			}
		}
		return parsedUnits;
	}

	protected List<Currency> ParseCurrencies(string prefix)
	{
		List<Currency> parsedCurrencies = new List<Currency>();
		for (int i = 0; i < notification.Count(); i++)
		{
			string key = notification[i];
			// Every key with the prefix becomes one Currency, in payload order. The subtype is the
			// rest of the key and the quantity is its value.
			if (key.StartsWith(prefix))
			{
				parsedCurrencies.Add(Currency.Create(key.Substring(prefix.Length), ParseLong(key)));
			}
		}
		return parsedCurrencies;
	}

	/// <summary>
	/// The reward of the random reward whose subtype the key holds; null when the key is absent.
	/// </summary>
	protected Reward ParseReward(string key)
	{
		// The key holds a random-reward subtype, which is resolved through MoldManager. The result
		// is null when the key is absent or no mold matches the subtype.
		string rewardSubtype = ParseString(key);
		if (rewardSubtype == null)
		{
			return null;
		}
		RandomRewardMold rewardMold = MoldManager.Get().GetMold<RandomRewardMold>(rewardSubtype);
		return rewardMold != null ? (Reward)rewardMold.reward : null;
	}

	/// <summary>
	/// This wrapper and the three below each build a new MarchNotificationComponent and forward to
	/// it, so no component state carries over between calls.
	/// </summary>
	public void SetMarchNotificationData(ComponentPanelMarchNotification marchNotification, string title, MarchIntent intent, bool reverseCoords)
	{
		new MarchNotificationComponent<MarchNotification>().SetMarchNotificationData(this, marchNotification, title, intent, reverseCoords);
	}

	/// <summary>
	/// Returns the count the component reports for the list; subclasses add it to the hero count
	/// for the units header.
	/// </summary>
	public long AddUnitList(ComponentPanelMarchNotification marchNotification, List<Unit> unitList)
	{
		return new MarchNotificationComponent<MarchNotification>().AddUnitList(marchNotification, unitList);
	}

	public int AddHero(ComponentPanelMarchNotification marchNotification, MarchHero marchHero)
	{
		return new MarchNotificationComponent<MarchNotification>().AddHero(marchNotification, marchHero);
	}

	/// <summary>
	/// Returns how many reward entries were added. ReturnMarchNotification uses it for the rewards
	/// header and for the section's visibility.
	/// </summary>
	public int AddCurrencyRewardList(ComponentPanelMarchNotification marchNotification, List<Currency> currencyList, long quantity)
	{
		return new MarchNotificationComponent<MarchNotification>().AddCurrencyRewardList(marchNotification, currencyList, quantity);
	}

	/// <summary>
	/// Lets subclasses shorten header counts through TextUtils.
	/// </summary>
	protected static string DisplayShortenedValue(long value)
	{
		return TextUtils.DisplayShortenedValue(value);
	}

	/// <summary>
	/// True only when the player's alliance tag equals the given tag.
	/// </summary>
	protected static bool IsAllyMarch(string allianceTag)
	{
		// Dereferences the current player directly, so one must exist. Returns false when the
		// player has no alliance or its tag is null, and true only on an exact, case-sensitive tag
		// match.
		Player player = Player.GetCurrentPlayer();
		return player.NetworkAlliance != null && player.NetworkAlliance.Tag != null && player.NetworkAlliance.Tag.Equals(allianceTag);
	}
}
public class AssistDepartedMarchNotification : MarchNotification
{
	[Translate("{0}'s Stationed Units Departed", false)]
	public const string title = "notification_assist_departed_march_title"; // 0:Owner name

	public AssistDepartedMarchNotification(Notification notification) : base(notification)
	{
	}

	/// <summary>
	/// The title's {0} is the march owner's name, and reverseCoords is true here.
	/// </summary>
	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = playerGO.GetComponent<ComponentPanelMarchNotification>();

		SetMarchNotificationData(marchNotification, string.Format(LanguageContext.GetScriptLanguageEntry(title), ownerName), intent, true);

		// The hero count starts the total, so the header number covers the hero plus the units.
		// The section is hidden when both are zero.
		long totalComponents = AddHero(marchNotification, hero);

		totalComponents += AddUnitList(marchNotification, units);

		// The header shows the localized title followed by the total in bold light blue, shortened
		// through TextUtils.
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + DisplayShortenedValue(totalComponents) + ")</b></color>";
		marchNotification.marchUnitsSection.SetActive(totalComponents > 0);

		// This entry has no rewards, so its rewards section is always hidden.
		marchNotification.marchRewardsSection.SetActive(false);

		return playerGO;
	}
}
public class HeroReleasedMarchNotification : CapturedHeroMarchNotification
{
	[Translate("Hero Released", false)]
	public const string title = "notification_hero_released_title";
	[Translate("{0} has been released by {1}", false)]
	public const string info = "notification_hero_released_info"; //0: Hero name, 1: Captor name

	public HeroReleasedMarchNotification(Notification notification) : base(notification)
	{
	}

	/// <summary>
	/// Uses the icon variant of the basic prefab, showing the action icon plus the hero's
	/// thumbnail. hero must be non-null here, which needs the hero uid in the payload; captorName
	/// is inherited.
	/// </summary>
	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
		string infoText = string.Format(LanguageContext.GetScriptLanguageEntry(info), hero.name, captorName);

		ComponentPanelBasicIconNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicIconNotification>();

		// hero.icon is cast to HeroAvatarType to choose the thumbnail sprite name.
		Sprite thumbIcon = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)hero.icon));
		Sprite actionIcon = ResourceManager.GetActionSpriteResource("icon_hero");
		SetBasicIconNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), infoText, actionIcon, thumbIcon);

		return playerGO;
	}
}
public class HeroReturnedMarchNotification : CapturedHeroMarchNotification
{
	[Translate("Hero Returned", false)]
	public const string title = "notification_hero_returned_title";
	[Translate("{0} has returned", false)]
	public const string info = "notification_hero_returned_info"; //0: Hero name, 1: Captor name

	public HeroReturnedMarchNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.basicIconNotificationPrefab, transform);
		ComponentPanelBasicIconNotification basicNotification = playerGO.GetComponent<ComponentPanelBasicIconNotification>();

		// The template uses only {0}. captorName is still passed, and string.Format ignores the
		// unused extra argument.
		string infoText = string.Format(LanguageContext.GetScriptLanguageEntry(info), hero.name, captorName);
		Sprite thumbIcon = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)hero.icon));
		Sprite actionIcon = ResourceManager.GetActionSpriteResource("icon_hero");
		SetBasicIconNotificationData(basicNotification, LanguageContext.GetScriptLanguageEntry(title), infoText, actionIcon, thumbIcon);

		return playerGO;
	}
}
/// <summary>
/// Adds no members: this class and the next three only give each payload kind its own type, with
/// parsing and UI inherited from CombatMarchNotification.
/// </summary>
public class InteractAttackCityMarchNotification : CombatMarchNotification
{
	public InteractAttackCityMarchNotification(Notification notification) : base(notification)
	{
	}
}
public class InteractAttackMarchMarchNotification : CombatMarchNotification
{
	public InteractAttackMarchMarchNotification(Notification notification) : base(notification)
	{
	}
}
/// <summary>
/// Inherits through InteractRallyNotification, which inherits CombatMarchNotification; neither adds
/// members.
/// </summary>
public class InteractRallyMarchNotification : InteractRallyNotification
{
	public InteractRallyMarchNotification(Notification notification) : base(notification)
	{
	}
}
public class InteractRallyNotification : CombatMarchNotification
{
	public InteractRallyNotification(Notification notification) : base(notification)
	{
	}
}
public class JoinRallyReturningNotification : MarchNotification
{
	[Translate("Units From Alliance Rally Returning", false)]
	public const string title = "notification_rally_units_returning_deployment_title";

	public JoinRallyReturningNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = playerGO.GetComponent<ComponentPanelMarchNotification>();

		// Uses a fixed title with no name slot; otherwise the layout is the same units-only one as
		// the assist-departed entry.
		SetMarchNotificationData(marchNotification, LanguageContext.GetScriptLanguageEntry(title), intent, true);

		long totalComponents = AddHero(marchNotification, hero);
		totalComponents += AddUnitList(marchNotification, units);

		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + DisplayShortenedValue(totalComponents) + ")</b></color>";
		marchNotification.marchUnitsSection.SetActive(totalComponents > 0);

		marchNotification.marchRewardsSection.SetActive(false);

		return playerGO;
	}
}
public class RallyStartNotification : MarchNotification
{
	[Translate("Rally Deployed", false)]
	public const string title = "notification_rally_deployed_deployment_title";

	public RallyStartNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = playerGO.GetComponent<ComponentPanelMarchNotification>();

		// Same units-only layout; the rewards section below stays hidden.
		SetMarchNotificationData(marchNotification, LanguageContext.GetScriptLanguageEntry(title), intent, true);

		long totalComponents = AddHero(marchNotification, hero);
		totalComponents += AddUnitList(marchNotification, units);

		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + " <color=#9AD5FE><b>(" + DisplayShortenedValue(totalComponents) + ")</b></color>";
		marchNotification.marchUnitsSection.SetActive(totalComponents > 0);

		marchNotification.marchRewardsSection.SetActive(false);

		return playerGO;
	}
}
public class ReceivedAssistMarchNotification : MarchNotification
{
	[Translate("Assist Deployment Arrived From {0}", false)]
	public const string title = "notification_received_assist_march_title"; //0: Owner name

	public ReceivedAssistMarchNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = playerGO.GetComponent<ComponentPanelMarchNotification>();

		// The owner's name fills the title. Unlike the departing and returning entries,
		// reverseCoords is false here.
		SetMarchNotificationData(marchNotification, string.Format(LanguageContext.GetScriptLanguageEntry(title), ownerName), intent, false);

		// Set after SetMarchNotificationData, so this friendly color is the one the title keeps.
		marchNotification.title.color = TextUtils.friendlyColor;

		long totalComponents = AddHero(marchNotification, hero);
		totalComponents += AddUnitList(marchNotification, units);


		// The same total as the other entries, but colored through TextUtils.AddColorTags with the
		// highlighted hex instead of a literal color tag.
		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + TextUtils.AddColorTags(" <b>(" + DisplayShortenedValue(totalComponents) + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchUnitsSection.SetActive(totalComponents > 0);

		marchNotification.marchRewardsSection.SetActive(false);

		return playerGO;
	}
}
public class ReceivedDeliveryMarchNotification : MarchNotification
{
	[Translate("{0} sent you resources!", false)]
	public const string info = "notification_received_delivery_march_info";

	public ReceivedDeliveryMarchNotification(Notification notification) : base(notification)
	{
	}

	/// <summary>
	/// Reports the March category for this entry.
	/// </summary>
	public override NotificationType NotificationType => NotificationType.March;

	public override GameObject GetNotificationUI(Transform transform)
	{
		// Uses its own delivery prefab instead of the march layout, so the
		// MarchNotificationComponent wrappers are not used here.
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.deliveryReceivedNotificationPrefab, transform);
		ComponentPanelDeliveryReceivedNotification marchCompleteNotification = playerGO.GetComponent<ComponentPanelDeliveryReceivedNotification>();

		// Only unread entries get bold text, the highlighted time color and the new indicator;
		// read ones keep the prefab's look.
		if (!notification.Read)
		{
			marchCompleteNotification.title.fontStyle = FontStyle.Bold;
			marchCompleteNotification.info.fontStyle = FontStyle.Bold;
			marchCompleteNotification.timeLabel.fontStyle = FontStyle.Bold;
			marchCompleteNotification.timeLabel.color = TextUtils.highlightedColor;

			marchCompleteNotification.newIndicator.gameObject.SetActive(true);
		}

		marchCompleteNotification.title.color = TextUtils.friendlyColor;
		marchCompleteNotification.title.text = LanguageContext.GetScriptLanguageEntry("delivery_received");
		// The time since notification.SentTime goes into the localized "time_ago" template.
		marchCompleteNotification.timeLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("time_ago"), TimeUtils.GetTimeSince(notification.SentTime));

		// The tag is colored friendly when it matches the player's own alliance tag and enemy
		// otherwise. An empty or null tag adds nothing; tag ABC becomes " [ABC]" after the owner's
		// name.
		var teamColorHex = IsAllyMarch(allianceTag) ? TextUtils.friendlyHex : TextUtils.enemyHex;
		var allianceName = string.IsNullOrEmpty(allianceTag) ? string.Empty : TextUtils.AddColorTags(" [" + allianceTag + "]", teamColorHex);

		marchCompleteNotification.info.text = string.Format(LanguageContext.GetScriptLanguageEntry(info),
			TextUtils.AddColorTags(ownerName, TextUtils.mainHex) + allianceName);


		foreach (Currency currency in currencies)
		{
			// One copy of currentComponent is made per currency and parented under currencyPanel;
			// an empty list leaves the panel empty.
			GameObject rewardComponentGO = Instantiate2D(marchCompleteNotification.currentComponent, marchCompleteNotification.currencyPanel.gameObject);
			CurrencyRewardPanel currencyReward = rewardComponentGO.GetComponent<CurrencyRewardPanel>();

			currencyReward.SetReward(currency);
		}

		return playerGO;
	}
}
public class ReturnMarchNotification : MarchNotification
{
	[Translate("Deployment Returned", false)]
	public const string defautTitleTag = "notification_march_return_deployment_returned";
	[Translate("Gather Complete", false)]
	public const string gatherCompleteTag = "notification_march_return_gather_complete";
	[Translate("Scout Returned", false)]
	public const string scoutReturnedTag = "notification_march_return_scout_returned";

	public ReturnMarchNotification(Notification notification) : base(notification)
	{
	}

	public override GameObject GetNotificationUI(Transform transform)
	{
		GameObject playerGO = UnityUtils.InstantiateFromPrefab(UIController.GetUIController().mainHudPanel.notificationsPanel.marchNotificationPrefab, transform);
		ComponentPanelMarchNotification marchNotification = playerGO.GetComponent<ComponentPanelMarchNotification>();
		// GetTitle returns text that is already localized, and it goes in as the title unchanged.
		string titleTag = GetTitle();
		SetMarchNotificationData(marchNotification, titleTag, intent, true);


		long totalComponents = AddHero(marchNotification, hero);
		totalComponents += AddUnitList(marchNotification, units);

		marchNotification.marchUnitsHeader.text = LanguageContext.GetScriptLanguageEntry(unitsListTitle) + TextUtils.AddColorTags(" <b>(" + DisplayShortenedValue(totalComponents) + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchUnitsSection.SetActive(totalComponents > 0);


		// Passes 1 as the quantity for the whole currency list. The returned count drives the
		// rewards header and hides the section when it is zero.
		int rewardsComponents = AddCurrencyRewardList(marchNotification, currencies, 1);
		marchNotification.marchRewardsHeader.text = LanguageContext.GetScriptLanguageEntry(rewardsListTitle) + TextUtils.AddColorTags(" <b>(" + rewardsComponents + ")</b>", TextUtils.highlightedHex);
		marchNotification.marchRewardsSection.SetActive(rewardsComponents > 0);

		// For gather marches, the first currency's sprite becomes the intent icon; any other
		// intent, or an empty or null list, leaves the intent icon untouched here.
		if (currencies != null && currencies.Count > 0 && intent == MarchIntent.Gather)
		{
			Currency currency = currencies[0];
			string resourceAssetName = EnumUtils.GetCurrencySpriteName(currency.Subtype);
			Sprite resource = ResourceManager.GetCurrencySpriteResource(resourceAssetName);
			marchNotification.SetIntentIcon(resource);
		}

		// The entry starts collapsed.
		marchNotification.SetExpanded(false);

		return playerGO;
	}

	private string GetTitle()
	{
		// Gather and AttackScout get their own titles; every other intent falls back to the
		// generic returned title.
		switch (intent)
		{
			case MarchIntent.Gather:
				return LanguageContext.GetScriptLanguageEntry(gatherCompleteTag);
			case MarchIntent.AttackScout:
				return LanguageContext.GetScriptLanguageEntry(scoutReturnedTag);
			default:
				return LanguageContext.GetScriptLanguageEntry(defautTitleTag);
		}

	}
}
