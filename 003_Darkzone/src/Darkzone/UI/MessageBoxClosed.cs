/*
 * Message box close results and the callback that receives the box and its result.
 */
namespace Darkzone.UI
{
	public enum MessageBoxResult
	{
		Ok,
		Cancel,
		Close
	}


	public delegate void MessageBoxClosed(MessageBox messageBox, MessageBoxResult result);

}
