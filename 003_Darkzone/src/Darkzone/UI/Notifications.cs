namespace Darkzone.UI
{
	/// <summary>
	/// Order fixes the values at 0–3, so Success is the default.
	/// </summary>
	public enum NotificationStyle
	{
		Success, //Fancy green example, with check mark and green accents
		Error, //white and obnoxiously red
		Attention, //orange atmosphere 
		Info //can change this far easier without having to navigate terrible naming convention
	}
	
	public enum NotificationDisplayType
	{
		PopupWindow,
		ReplaceWindow,
		Window
	}

	/// <summary>
	/// Order fixes the values at 0–2, so Green is the default.
	/// </summary>
	public enum NotificationButtonColor
	{
		Green,
		Orange,
		Blue
	}
}
