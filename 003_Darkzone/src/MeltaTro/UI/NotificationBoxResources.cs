/*
 * Holds the assets NotificationBox.Show needs: the box prefab, style sprites, icons and colors
 * indexed by NotificationStyle, and the button prefab and sprites indexed by button color.
 */
using BelsaNex.ClientUnity.Data;
using UnityEngine;

namespace MeltaTro.UI
{
    public class NotificationBoxResources : AbstractResourceMap
    {
        public NotificationBox notificationPrefab;

        public Sprite[] notificationBackgrounds;

        public Sprite[] notificationIcons;

        public Color[] notificationColors;

        public NotificationBoxButton buttonPrefab;

        public Sprite[] buttonSprites;

        /// <summary>
        /// The map reports one entry.
        /// </summary>
        public override int Count()
        {
            return 1;
        }
    }
}
