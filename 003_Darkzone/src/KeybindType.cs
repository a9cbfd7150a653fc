/// <summary>
/// Names each bindable keyboard action, from 0 for SwitchView up to 35 for BackwardNavigation.
/// </summary>
public enum KeybindType
{
	SwitchView,
	OpenAlliance,
	OpenNotifications,
	OpenItems,
	OpenEvents,
	OpenShop,
	OpenHero,
	OpenVIP,
	OpenLeaderboards,
	OpenEngineering,
	OpenMissions,
	OpenBuffs,
	OpenFactory,
	OpenTroops,
	OpenDrone,
	OpenResearch,
	OpenDefense,
	CollectAll,
	OpenMedicalBay,
	OpenSecurityStation,
	OpenContainment,
	OpenCasino,
	OpenHangarBay,
	OpenBookmarks,
	OpenDeployments,
	OpenSilos,
	CenterFacility,
	CenterAlpha,
	CenterBravo,
	CenterCharlie,
	MoveUp,
	MoveDown,
	MoveLeft,
	MoveRight,
	ForwardNavigation,
	BackwardNavigation,
	/// <summary>
	/// MAX_SIZE and its alias ENUM_LENGTH both equal 36, the count of real actions. Any new action
	/// must go above this line so that the count stays right.
	/// </summary>
	MAX_SIZE,
	ENUM_LENGTH = MAX_SIZE
}
