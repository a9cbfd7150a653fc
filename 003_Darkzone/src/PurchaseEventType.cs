/// <summary>
/// Purchase outcomes: Success 0, Fake 1, Fail 2. Success is also the default value.
/// </summary>
public enum PurchaseEventType
{
	Success,
	Fake,
	Fail
}
