/*
 * Turns a raw server notification into a typed one. Create reads the notification type from the
 * subtype to pick a family, then the "source" data value to pick the subclass within it. Each
 * subclass constructor calls this constructor first and then reads its own keys through the Parse
 * helpers, as MarchInteractingNotification does with its stage times. All of those helpers go
 * through TryGetData. An absent key gives the type's default, and any value that is present is
 * parsed with the invariant culture. Cards are built by handing this object to a
 * NotificationComponent<BaseNotification>.
 */
using System.Globalization;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

namespace MeltaTro.Data
{
	/// <summary>
	/// Typed view of a server notification: its source and the values of its key/value data, read
	/// by the subclass of its subtype and source (see Create).
	/// </summary>
	public class BaseNotification
	{
		public delegate T ParseData<T>(string value);

		/// <summary>
		/// The raw notification that every Parse method reads its values from.
		/// </summary>
		public Notification notification;
		/// <summary>
		/// The source is parsed once here. Create parses it again on its own, because it runs
		/// before any instance exists.
		/// </summary>
		public NotificationSource source;

		/// <summary>
		/// The base fields are set before a subclass constructor body runs, so a subclass can
		/// already use source and notification while it parses its own keys.
		/// </summary>
		public BaseNotification(Notification notification)
		{
			this.notification = notification;
			// The source comes from the "source" data key, not from the subtype.
			this.source = EnumUtils.GetNotificationSource(notification.GetData("source"));
			// A notification the server already holds as read is shown as read.
			NotificationDisplayRead = notification.Read;
		}

		/// <summary>
		/// This is worked out again from Subtype on every read rather than stored, and a subclass
		/// may override it.
		/// </summary>
		public virtual NotificationType NotificationType
		{
			get { return EnumUtils.GetNotificationType(notification.Subtype); }
		}

		/// <summary>
		/// Whether the card shows as read; set once the list that shows it has been seen.
		/// </summary>
		public bool NotificationDisplayRead { get; set; }

		/// <summary>
		/// Builds the typed notification for the subtype and source; an unknown source throws.
		/// </summary>
		public static BaseNotification Create(Notification notification)
		{
			// The type decides the family of subclasses, and the source decides the class within
			// that family.
			NotificationType type = EnumUtils.GetNotificationType(notification.Subtype);
			NotificationSource source = EnumUtils.GetNotificationSource(notification.GetData("source"));
			// Any type other than March, Misc, Progress or Social falls to the default branch, so
			// CreateAlliance handles it.
			switch (type)
			{
				case NotificationType.March:
					return CreateMarch(notification, source);
				case NotificationType.Misc:
					return CreateMisc(notification, source);
				case NotificationType.Progress:
					return CreateProgress(notification, source);
				case NotificationType.Social:
					return CreateSocial(notification, source);
				default:
					return CreateAlliance(notification, source);
			}
		}

		/// <summary>
		/// In each family a source that is not listed gets the family's plain class, here
		/// MarchNotification. An unlisted source therefore still builds a card of its family.
		/// </summary>
		private static BaseNotification CreateMarch(Notification notification, NotificationSource source)
		{
			switch (source)
			{
				case NotificationSource.IncomingMarch: return new IncomingMarchMarchNotification(notification);
				case NotificationSource.Attacked: return new AttackedNotification(notification);
				case NotificationSource.Scouted: return new ScoutedNotification(notification);
				case NotificationSource.AssistDeparted: return new AssistDepartedMarchNotification(notification);
				case NotificationSource.Return: return new ReturnMarchNotification(notification);
				case NotificationSource.Interacting: return new MarchInteractingNotification(notification);
				case NotificationSource.Recall: return new RecallMarchNotification(notification);
				case NotificationSource.InteractAssist: return new InteractAssistMarchNotification(notification);
				case NotificationSource.InteractDelivery: return new InteractDeliveryMarchNotification(notification);
				case NotificationSource.StationReturning: return new StationReturningMarchNotification(notification);
				case NotificationSource.InteractAttackMarch: return new InteractAttackMarchMarchNotification(notification);
				case NotificationSource.InteractAttackCity: return new InteractAttackCityMarchNotification(notification);
				case NotificationSource.InteractScout: return new InteractScoutMarchNotification(notification);
				case NotificationSource.InteractFailed: return new InteractFailedMarchNotification(notification);
				case NotificationSource.InteractTransfer: return new InteractTransferMarchNotification(notification);
				case NotificationSource.InteractBuild: return new InteractBuildMarchNotification(notification);
				case NotificationSource.InteractGather: return new InteractGatherMarchNotification(notification);
				case NotificationSource.InteractAttackNpc: return new InteractAttackNpcMarchNotification(notification);
				case NotificationSource.InteractContest: return new InteractContestMarchNotification(notification);
				case NotificationSource.InteractSecure: return new InteractSecureMarchNotification(notification);
				case NotificationSource.InteractHunt: return new InteractHuntMarchNotification(notification);
				case NotificationSource.HeroReturned: return new HeroReturnedMarchNotification(notification);
				case NotificationSource.HeroReleased: return new HeroReleasedMarchNotification(notification);
				case NotificationSource.ReceivedAssist: return new ReceivedAssistMarchNotification(notification);
				case NotificationSource.ReceivedDelivery: return new ReceivedDeliveryMarchNotification(notification);
				case NotificationSource.ReceivedJoinRally: return new ReceivedJoinRallyNotification(notification);
				// Rally sources appear in both the March and the Alliance families. RallyStart
				// gives RallyStartNotification under the March type and
				// RallyStartAllianceNotification under any type that reaches CreateAlliance.
				case NotificationSource.RallyStart: return new RallyStartNotification(notification);
				case NotificationSource.JoinRallyReturning: return new JoinRallyReturningNotification(notification);
				case NotificationSource.InteractJoinRally: return new InteractJoinRallyNotification(notification);
				case NotificationSource.InteractRally: return new InteractRallyNotification(notification);
				case NotificationSource.InteractRallyNPC: return new InteractRallyNPCNotification(notification);
				case NotificationSource.InteractRallyMarch: return new InteractRallyMarchNotification(notification);
				default: return new MarchNotification(notification);
			}
		}

		private static BaseNotification CreateMisc(Notification notification, NotificationSource source)
		{
			switch (source)
			{
				case NotificationSource.HeroExecuted: return new HeroExecutedMiscNotification(notification);
				case NotificationSource.HeroRevived: return new HeroRevivedMiscNotification(notification);
				case NotificationSource.DroneReady: return new DroneReadyMiscNotification(notification);
				case NotificationSource.DroneReturned: return new DroneReturnedMiscNotification(notification);
				case NotificationSource.CityDemolished: return new CityDemolishedMiscNotification(notification);
				case NotificationSource.SaleAvailable: return new SaleAvailableMiscNotification(notification);
				case NotificationSource.CityNuked: return new CityNukedMiscNotification(notification);
				case NotificationSource.MarchNuked: return new MarchNukedMiscNotification(notification);
				case NotificationSource.TitleGranted: return new TitleGrantedMiscNotification(notification);
				case NotificationSource.TitleRevoked: return new TitleRevokedMiscNotification(notification);
				default: return new MiscNotification(notification);
			}
		}

		private static BaseNotification CreateProgress(Notification notification, NotificationSource source)
		{
			switch (source)
			{
				case NotificationSource.HeroLevelup: return new HeroLevelupProgressNotification(notification);
				case NotificationSource.ResearchLevelup: return new ResearchLevelupProgressNotification(notification);
				case NotificationSource.StructureLevelup: return new StructureLevelupProgressNotification(notification);
				case NotificationSource.VipLevelup: return new VipLevelupProgressNotification(notification);
				case NotificationSource.ProductionComplete: return new ProductionCompleteProgressNotification(notification);
				default: return new ProgressNotification(notification);
			}
		}

		private static BaseNotification CreateSocial(Notification notification, NotificationSource source)
		{
			switch (source)
			{
				// Invite, Kick, Leader, Promote, Demote and AllyUpgrade also appear in
				// CreateAlliance. The notification type alone decides whether the Social or the
				// Alliance class is built.
				case NotificationSource.Invite: return new InviteSocialNotification(notification);
				case NotificationSource.Kick: return new KickSocialNotification(notification);
				case NotificationSource.Leader: return new LeaderSocialNotification(notification);
				case NotificationSource.Promote: return new PromoteSocialNotification(notification);
				case NotificationSource.Demote: return new DemoteSocialNotification(notification);
				case NotificationSource.AllyUpgrade: return new AllyUpgradeSocialNotification(notification);
				case NotificationSource.AllyRescue: return new AllyRescueSocialNotification(notification);
				default: return new SocialNotification(notification);
			}
		}

		private static BaseNotification CreateAlliance(Notification notification, NotificationSource source)
		{
			switch (source)
			{
				case NotificationSource.Create: return new CreateAllianceNotification(notification);
				case NotificationSource.DeclineInvite: return new DeclineInviteAllianceNotification(notification);
				case NotificationSource.Join: return new JoinAllianceNotification(notification);
				case NotificationSource.Leave: return new LeaveAllianceNotification(notification);
				case NotificationSource.Invite: return new InviteAllianceNotification(notification);
				case NotificationSource.Kick: return new KickAllianceNotification(notification);
				case NotificationSource.Leader: return new LeaderAllianceNotification(notification);
				case NotificationSource.Promote: return new PromoteAllianceNotification(notification);
				case NotificationSource.Demote: return new DemoteAllianceNotification(notification);
				case NotificationSource.NameChange: return new NameChangeAllianceNotification(notification);
				case NotificationSource.Edit: return new EditAllianceNotification(notification);
				case NotificationSource.UseItem: return new UseItemAllianceNotification(notification);
				case NotificationSource.OutpostCreated: return new OutpostCreatedAllianceNotification(notification);
				case NotificationSource.AllyUpgrade: return new AllyUpgradeAllianceNotification(notification);
				case NotificationSource.Rescue: return new RescueAllianceNotification(notification);
				case NotificationSource.AdminEdit: return new AdminEditNotification(notification);
				case NotificationSource.Teleport: return new TeleportAllianceNotification(notification);
				case NotificationSource.ActivateLocation: return new ActivateLocationNotification(notification);
				case NotificationSource.Rally: return new RallyAllianceNotification(notification);
				case NotificationSource.RallyStart: return new RallyStartAllianceNotification(notification);
				case NotificationSource.RallyCancel: return new RallyCancelAllianceNotification(notification);
				case NotificationSource.RallyFailed: return new RallyFailedAllianceNotification(notification);
				case NotificationSource.RallyComplete: return new RallyCompleteAllianceNotification(notification);
				case NotificationSource.AddedNapAlliance: return new AddedNapAllianceNotification(notification);
				case NotificationSource.RemovedNapAlliance: return new RemovedNapAllianceNotification(notification);
				case NotificationSource.NapViolation: return new ViolatedNapAllianceNotification(notification);
				case NotificationSource.InteractRally: return new InteractRallyAllianceNotification(notification);
				case NotificationSource.InteractRallyNPC: return new InteractRallyNPCAllianceNotification(notification);
				case NotificationSource.InteractRallyMarch: return new InteractRallyMarchAllianceNotification(notification);
				default: return new AllianceNotification(notification);
			}
		}

		/// <summary>
		/// The card of a notification that no component is registered for: the plain card.
		/// </summary>
		public virtual GameObject GetNotificationUI(Transform transform)
		{
			// Builds the card by passing this notification to a NotificationComponent created for
			// this call. A subclass that overrides the method supplies its own card instead.
			return new NotificationComponent<BaseNotification>().GetNotificationUI(this, transform);
		}

		/// <summary>
		/// Lets a subclass fill a basic card panel by forwarding to a NotificationComponent with
		/// this notification as the first argument.
		/// </summary>
		protected void SetBasicNotificationData(ComponentPanelBasicNotification basicNotification, string title, string info, Sprite sourceIcon)
		{
			new NotificationComponent<BaseNotification>().SetBasicNotificationData(this, basicNotification, title, info, sourceIcon);
		}

		/// <summary>
		/// Does the same as SetBasicNotificationData, with an extra sprite for the icon card's
		/// right-hand icon.
		/// </summary>
		protected void SetBasicIconNotificationData(ComponentPanelBasicIconNotification basicIconNotification, string title, string info, Sprite sourceIcon, Sprite rhsIconSprite)
		{
			new NotificationComponent<BaseNotification>().SetBasicIconNotificationData(this, basicIconNotification, title, info, sourceIcon, rhsIconSprite);
		}

		/// <summary>
		/// Returns default(T) when the key is absent; a present value that does not parse throws.
		/// </summary>
		protected T TryGetData<T>(string key, ParseData<T> parseFunc)
		{
			// Null here means the key is absent. An empty string is not null, so it reaches
			// parseFunc, and int.Parse, long.Parse and double.Parse throw a FormatException on it.
			string value = notification.GetData(key);
			if (value != null)
			{
				return parseFunc.Invoke(value);
			}
			// The default is 0 for int, long and double, false for bool, and null for the nullable
			// types.
			return default(T);
		}

		public string ParseString(string key)
		{
			// The value is returned unparsed, and it is null when the key is absent.
			return notification.GetData(key);
		}

		public int ParseInt(string key)
		{
			// An absent key and a stored "0" both give 0. ParseIntAllowNull tells the two apart.
			return TryGetData<int>(key, ToInt);
		}

		public long ParseLong(string key)
		{
			return TryGetData<long>(key, ToLong);
		}

		public double ParseDouble(string key)
		{
			return TryGetData<double>(key, ToDouble);
		}

		public bool ParseBoolean(string key)
		{
			// Only the exact string "1" is true. "true", "0", an empty value and an absent key are
			// all false.
			return TryGetData<bool>(key, (value) => (value.Equals("1")));
		}

		public int? ParseIntAllowNull(string key)
		{
			// Converting to int? makes an absent key return null rather than 0. For example, an
			// absent key gives null and "7" gives 7.
			return TryGetData<int?>(key, (value) => ToInt(value));
		}

		public long? ParseLongAllowNull(string key)
		{
			// This is the nullable form of ParseLong: an absent key gives null, and a present
			// value is parsed with ToLong.
			return TryGetData<long?>(key, (value) => ToLong(value));
		}

		public double? ParseDoubleAllowNull(string key)
		{
			// This is the nullable form of ParseDouble: an absent key gives null instead of 0.0.
			return TryGetData<double?>(key, (value) => ToDouble(value));
		}

		private static int ToInt(string value)
		{
			// InvariantCulture makes parsing the same on every device locale. A value outside the
			// int range, such as "3000000000", throws an OverflowException, although it fits in
			// ParseLong.
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		private static long ToLong(string value)
		{
			// A value outside the long range throws an OverflowException, and a decimal such as
			// "1.5" throws a FormatException.
			return long.Parse(value, CultureInfo.InvariantCulture);
		}

		private static double ToDouble(string value)
		{
			// Under the invariant culture "1.5" parses as 1.5 even on devices whose own decimal
			// separator is a comma.
			return double.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
