/// <summary>
/// Names each cause that can raise a notification, numbered from Create at 0 to InteractRallyMarch
/// at 72 in declaration order. The alliance actions come first. Then come world, rally and progress
/// level-ups, and after them the march, hero, drone and city outcomes. The rally join and
/// interaction sources are at the end. Some rally causes sit apart from others because of this:
/// Rally through RallyComplete are 18 to 21, while ReceivedJoinRally through InteractRallyMarch are
/// 66 to 72.
/// </summary>
public enum NotificationSource
{
	Create,
	DeclineInvite,
	Join,
	Leave,
	Invite,
	Kick,
	Leader,
	Promote,
	Demote,
	NameChange,
	Edit,
	UseItem,
	OutpostCreated,
	AllyUpgrade,
	Rescue,
	AdminEdit,
	Teleport,
	ActivateLocation,
	Rally,
	RallyCancel,
	RallyFailed,
	RallyComplete,
	AddedNapAlliance,
	RemovedNapAlliance,
	NapViolation,
	AllyRescue,
	HeroLevelup,
	ResearchLevelup,
	StructureLevelup,
	VipLevelup,
	ProductionComplete,
	ReceivedAssist,
	ReceivedDelivery,
	IncomingMarch,
	Attacked,
	Scouted,
	AssistDeparted,
	Return,
	Interacting,
	Recall,
	InteractAssist,
	InteractDelivery,
	StationReturning,
	InteractAttackMarch,
	InteractAttackCity,
	InteractScout,
	InteractFailed,
	InteractTransfer,
	InteractBuild,
	InteractGather,
	InteractAttackNpc,
	InteractContest,
	InteractSecure,
	InteractHunt,
	HeroReturned,
	HeroReleased,
	HeroExecuted,
	HeroRevived,
	DroneReady,
	DroneReturned,
	CityDemolished,
	SaleAvailable,
	CityNuked,
	MarchNuked,
	TitleGranted,
	TitleRevoked,
	ReceivedJoinRally,
	RallyStart,
	JoinRallyReturning,
	InteractJoinRally,
	InteractRally,
	InteractRallyNPC,
	InteractRallyMarch
}
