/*
 * Inspector-filled asset map for notifications: panel and button prefabs, plus sprite and color
 * arrays indexed by style or button color. Count reports one entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Darkzone.UI
{
	//Mapping of notifications
	public class NotificationPanelResources : AbstractResourceMap
    {
		public NotificationPanel notificationPrefab;
        public Sprite[] notificationBackgrounds;
        public Sprite[] notificationIcons;
        public Color[] notificationColors;

        public NotificationButton buttonPrefab;
        
        public Sprite[] buttonSprites;

		public override int Count()
		{
		    return 1;
		}
    }
}
