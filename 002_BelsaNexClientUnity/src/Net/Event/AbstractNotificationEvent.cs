using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Net.Notifications;
using LitJson;

namespace BelsaNex.ClientUnity.Net.Event
{
    /// <summary>
    /// An AbstractNotificationEvent is an <see cref="IJsonDataParser"/> and
    /// an event argument carrying notification logic.
    /// A notification is send by a server to display information to its players.
    /// For example a tutorial Tip.
    /// </summary>
    public abstract class AbstractNotificationEvent : EventArgs, IJsonDataParser
    {
        /// <summary>
        /// Returns the type of the notification
        /// </summary>
        public abstract string GetNotificationType();


        /// <summary>
        /// Returns the <see cref="INotification"/> which contains the
        /// displayable data.
        /// </summary>
        public abstract INotification GetNotification();


        /// <summary>
        /// Parses a given Server Json Key/Value pair into a specific action
        /// </summary>
        public abstract void ParseKey(MoldManager moldManager, string key, JsonData value);


        /// <summary>
        /// Checks whether a received notification is valid
        /// </summary>
        public abstract bool ValidateNotification();
    }
}
