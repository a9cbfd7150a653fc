/// <summary>
/// The looks of a toast message.
/// </summary>
public enum ToastStyle
{
	Neutral,
	Success,
	Alert,
	Error,
	Gold
}
