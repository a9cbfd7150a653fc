/*
 * The three colours a notification box button can take.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MeltaTro.UI
{
    public enum NotificationBoxButtonColor
    {
        Green,
        Orange,
        Blue
    }
}
