/*
 * Base for progress notifications; the sealed override fixes every subclass's type to Progress.
 */
using MeltaTro.Data;

public class ProgressNotification : BaseNotification {
	public ProgressNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{}

	public sealed override NotificationType NotificationType {
		get { return NotificationType.Progress; }
	}
}
