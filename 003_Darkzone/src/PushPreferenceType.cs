/// <summary>
/// Lists the push notification settings a player can toggle, 62 in all, numbered 0 to 61 in
/// declaration order. Many names pair a group prefix (Progress, Social, March, Misc) with a
/// NotificationSource name, as ProgressHeroLevelup does with HeroLevelup. Entries are not grouped
/// by prefix throughout, so a prefix does not fix a value range.
/// </summary>
public enum PushPreferenceType
{
	CacheReceived,
	MessageReceived,
	ProgressStructureLevelup,
	ProgressResearchLevelup,
	ProgressProductionComplete,
	ProgressHeroLevelup,
	ProgressVipLevelup,
	SocialDemote,
	SocialPromote,
	SocialInvite,
	SocialKick,
	SocialLeader,
	SocialAllyUpgrade,
	SocialAllyRescue,
	MarchInteracting,
	MarchInteractAssist,
	MarchInteractDelivery,
	MarchInteractContest,
	MarchInteractScout,
	MarchInteractAttackMarch,
	MarchInteractAttackCity,
	MarchInteractTransfer,
	MarchInteractGather,
	MarchInteractAttackNpc,
	MarchIncomingMarch,
	MarchAttackedMarch,
	MarchRecall,
	MarchHeroReturned,
	MarchHeroReleased,
	MarchReturn,
	MarchReceivedDelivery,
	MarchReceivedAssist,
	MarchAssistDeparted,
	MarchStationReturning,
	MarchAttacked,
	MarchInteractFailed,
	MiscHeroRevived,
	MiscHeroExecuted,
	MiscCityDemolished,
	MiscDroneReady,
	MiscDroneReturned,
	MiscSaleAvailable,
	/// <summary>
	/// MarchInteractBuild is 42. This is where the later entries begin, which mix march, misc,
	/// mission and rally settings.
	/// </summary>
	MarchInteractBuild,
	MarchScouted,
	EventStarting,
	AlertReceived,
	MissionComplete,
	PeriodRewardReady,
	MarchIntentSecure,
	MiscCityNuked,
	MotdUpdated,
	MiscMarchedNuked,
	/// <summary>
	/// MarchRecievedJoinRally keeps this spelling. Code referring to it must use the name exactly
	/// as written here.
	/// </summary>
	MarchRecievedJoinRally,
	MarchInteractJoinRally,
	MarchJoinRallyReturning,
	MarchInteractRally,
	MarchRallyStart,
	MiscTitleGranted,
	MiscTitleRevoked,
	/// <summary>
	/// The last three members have no group prefix. They run from 59 to 61, ending with
	/// InteractMarchHunt.
	/// </summary>
	InteractRallyNpc,
	InteractRallyMarch,
	InteractMarchHunt
}
