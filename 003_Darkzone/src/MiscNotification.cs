/*
 * Base for misc notifications; the sealed override fixes every subclass's type to Misc.
 */
using MeltaTro.Data;

public class MiscNotification : BaseNotification {
	public MiscNotification(BelsaNex.ClientUnity.Data.Notification notification)
		: base(notification)
	{}

	public sealed override NotificationType NotificationType {
		get { return NotificationType.Misc; }
	}
}
