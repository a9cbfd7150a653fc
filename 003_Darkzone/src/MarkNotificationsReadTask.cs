/*
 * Marks one notification category as read. The local event fires at once in OnExecute, then the
 * category is posted to the server. Validation always passes.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientUnity.Data.Task;

public class MarkNotificationsReadTask : BaseTask
{
    NotificationCategory notificationCategory;

    public MarkNotificationsReadTask(NotificationCategory notificationCategory)
    {
        this.notificationCategory = notificationCategory;
    }

    protected override bool OnExecute()
    {
        // Listeners hear that the category is read before the server confirms it.
        PlayerEvents.FireNotificationEvent(NotificationEventArgs.CreateNotificationCategoryRead(notificationCategory));
        return true;
    }

    protected override NetCommand CreateNetCommand()
    {
        HttpPostParamBuilder postParams = new HttpPostParamBuilder();
        // The category is sent as its integer enum value.
        postParams.AddParam("notification_category", (int)notificationCategory);

        return new NetCommand(CommandInterface.Player + "mark_notifications_read", postParams.ToString());
    }

    public override bool Validate()
    {
        return true;
    }
}
