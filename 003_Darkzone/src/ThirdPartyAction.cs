/// <summary>
/// What a third-party login does with the account: register it to the player, check whom it
/// belongs to, or move the device or the third-party id to the other player. The number is sent to
/// the server as thirdparty_action.
/// </summary>
public enum ThirdPartyAction
{
	Register,
	ValidateId,
	MoveDevice,
	MoveId
}
