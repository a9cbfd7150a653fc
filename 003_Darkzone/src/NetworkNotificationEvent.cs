/*
 * Builds a notification from JSON. ParseKey acts only on the "data" key and ignores every other
 * key. OnParseData reads the id from that data and turns its "notification" member into a
 * BaseNotification. Until that succeeds, baseNotification stays null, so ValidateNotification
 * returns false and both GetNotification and GetNotificationType return null.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net;
using BelsaNex.ClientUnity.Net.Event;
using BelsaNex.ClientUnity.Net.Notifications;
using MeltaTro.Data;
using LitJson;

public class NetworkNotificationEvent : AbstractNotificationEvent
{
	protected BaseNotification baseNotification;

	public NetworkNotificationEvent()
	{
	}

	/// <summary>
	/// Reads baseNotification without a null check, so call this only after ValidateNotification
	/// returns true. GetNotification is the null-tolerant way to read it.
	/// </summary>
	public Notification Notification
	{
		get
		{
			return baseNotification.notification;
		}
	}

    public BaseNotification BaseNotification
    {
        get
        {
            return baseNotification;
        }
    }

	public long Id {
		get;
		set;
	}

	public override void ParseKey(MoldManager moldManager, string key, JsonData value)
	{
		switch (key)
		{
			case "data":
				OnParseData(value);
				break;
		}
	}

	private void OnParseData(JsonData value)
	{
		if (!value.IsObject)
		{
			LogUtils.LogWarning("Notification data is not an object.");
			return;
		}

		JsonData notificationData = value["notification"];
		Id = JsonDataUtils.Get(value, "id").GetLong(false);

		// Id is set before this block, so it keeps its value even when parsing fails. A failure is
		// logged and not rethrown, and baseNotification keeps its previous value.
		try
		{
            Notification notification = Notification.ParseNotification(notificationData);
            baseNotification = BaseNotification.Create(notification);
        }
		catch (Exception e)
		{
			LogUtils.LogException(e);
		}
	}

    public override INotification GetNotification()
    {
        return baseNotification != null ? baseNotification.notification : null;
    }

	public override String GetNotificationType()
	{
		return baseNotification != null ? baseNotification.notification.Subtype : null;
	}

	public override bool ValidateNotification()
	{
		return baseNotification != null;
	}
}
