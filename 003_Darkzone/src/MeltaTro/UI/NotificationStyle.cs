/*
 * The four styles a notification can be shown in: Success, Error, Attention and Info.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MeltaTro.UI
{
    public enum NotificationStyle
    {
        Success,
        Error,
        Attention,
        Info,
    }
}
