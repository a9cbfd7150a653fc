/*
 * Builds and shows a notification from a prefab held in NotificationPanelResources. Show
 * instantiates the panel, sets title, buttons, style and message, and resizes it to fit. It then
 * parents the panel to the scene's UI canvas and hands it to ActivityManager in the chosen display
 * mode. The close button and every generated button route through OnClick, which records a
 * MessageBoxResult and closes the panel.
 */
using BelsaNex.ClientUnity;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;

namespace Darkzone.UI
{
    public class NotificationPanel : MessageBox
    {
        /// <summary>
        /// Lower bound on the background height; shorter computed heights are raised to it.
        /// </summary>
        private const int minSize = 270;

        public Button closeButton;
        public Image icon;
        public Image notificationBackground;
        public GameObject buttonPanel;
        public GameObject windowPanel;

        /// <summary>
        /// Inspector-tunable spacing added above and below the text, and for the button row, when
        /// Resize computes the height.
        /// </summary>
        public int textTop = 120;
        public int textBottom = 116;
        public int buttonPanelHeight = 150;

        private bool hasButtons;

        public void Awake()
        {
            // The close button always yields MessageBoxResult.Close, independent of any generated
            // buttons.
            closeButton.onClick.AddListener( () => {
                OnClick(MessageBoxResult.Close);
            });
        }

        //resizes the background based on the amount of text in the message and buttons
        private void Resize()
        {
			var background = gameObject.transform as RectTransform;
			var panelTransform = buttonPanel.transform as RectTransform;
            var windowTransform = windowPanel.transform as RectTransform;

            var buttonHeight = hasButtons ? buttonPanelHeight : 0;

            // Example with the defaults and a 40-unit message: 120 + 40 + 116 + 150 = 426 with
            // buttons, and 276 without. A 20-unit message without buttons gives 256, which becomes
            // 270.
            var height = textTop + messageText.preferredHeight + textBottom + buttonHeight;
			background.sizeDelta = new Vector2(background.rect.width, System.Math.Max(height, minSize));

            if (hasButtons)
            {
                // Lifts the window's bottom edge by the button row height and sizes the button
                // panel to match; with no buttons neither transform is touched.
                windowTransform.offsetMin = new Vector2(windowTransform.offsetMin.x, buttonHeight);
                panelTransform.sizeDelta = new Vector2(0, buttonHeight);
            }
        }

        public virtual void SetStyle(NotificationStyle style, NotificationPanelResources resources)
        {
            // The style value indexes three parallel arrays, so each array must have an entry for
            // every style used or the lookup throws.
            var styleIndex = (int)style;
            notificationBackground.sprite = resources.notificationBackgrounds[styleIndex];
            icon.sprite = resources.notificationIcons[styleIndex];
            headerText.color = resources.notificationColors[styleIndex];
        }

        public virtual void SetButtons(NotificationButtonStyle[] buttons, NotificationPanelResources resources)
        {
            // A null or empty array leaves the panel without buttons and makes Resize skip the
            // button row.
            hasButtons = buttons != null && buttons.Length > 0;
            if (!hasButtons)
            {
                return;
            }

            for (var i = 0; i < buttons.Length; i++)
			{
			    var button = buttons[i];
				var gameObject = UnityUtils.Instantiate2D(resources.buttonPrefab.gameObject, buttonPanel);
				var notificationButton = gameObject.GetComponent<NotificationButton>();
				notificationButton.buttonImage.sprite = resources.buttonSprites[(int)button.color];
				notificationButton.buttonText.text = LanguageContext.GetScriptLanguageEntry(button.textTag);
                var uiButton = gameObject.GetComponent<Button>();

                // Read into a local so each listener keeps the result of its own button.
                var result = button.result;
				uiButton.onClick.AddListener(() => {
					OnClick(result);
				});
			}
        }

        private void OnClick(MessageBoxResult messageBoxResult)
        {
            result = messageBoxResult;
            Close();
        }

        public static NotificationPanel Show(string title, string message)
        {
            return Show(title, message, NotificationStyle.Info, NotificationDisplayType.PopupWindow, NotificationButtonStyle.DefaultButtonOk);
        }

        public static NotificationPanel Show(string title, string message, NotificationStyle style)
        {
            return Show(title, message, style, NotificationDisplayType.PopupWindow, NotificationButtonStyle.DefaultButtonOk);
        }

        /// <summary>
        /// Passing buttons explicitly switches the default display from PopupWindow to Window.
        /// </summary>
        public static NotificationPanel Show(string title, string message, NotificationStyle style, params NotificationButtonStyle[] buttons)
        {
			return Show(title, message, style, NotificationDisplayType.Window, buttons);
        }

        /// <summary>
        /// Returns null when the prefab is unavailable or no scene is set.
        /// </summary>
        public static NotificationPanel Show(string title, string message, NotificationStyle style, NotificationDisplayType displayType, params NotificationButtonStyle[] buttons)
        {
            var notificationResources = ResourceManager.GetNotificationPanelResources();
		    var notificationPrefab = notificationResources != null ? notificationResources.notificationPrefab : null;
		    if(notificationPrefab == null)
		    {
				LogUtils.LogError("Notification Panel Prefab does not exist");
				return null;
		    }

            //spawn
            var result = Instantiate(notificationPrefab);

            //setup
            result.SetTitle(title);
            result.SetButtons(buttons, notificationResources);
            result.SetStyle(style, notificationResources);
            result.SetMessage(message);

            // Runs after setup because it reads hasButtons, just set by SetButtons, and the
            // message text's preferred height.
            result.Resize();

            //show
            var scene = (AbstractScene)GameManager.GetSceneManagerHelper().GetScene();
            if(scene == null)
            {
                LogUtils.LogError("Scene is not set.");
                return null;
            }

            var uiCanvas = scene.GetUiCanvas();
            if (uiCanvas != null)
            {
                result.transform.SetParent(uiCanvas.transform);
            }
            else
            {
                LogUtils.LogWarning("Canvas is not set.");
            }

            //set it
            if (displayType == NotificationDisplayType.Window)
            {
                BelsaNex.ClientUnity.Activity.ActivityManager.Show(result, true);
            }
            else if (displayType == NotificationDisplayType.ReplaceWindow)
            {
				// ReplaceWindow starts a new activity with the panel; the else branch shows every
				// remaining type, PopupWindow included, as a popup.
				BelsaNex.ClientUnity.Activity.ActivityManager.NewActivity(false, result);
            } 
            else
            {
                BelsaNex.ClientUnity.Activity.ActivityManager.Show(result, PanelType.POPUP, true);
            }

            // Reset after parenting and showing so the panel sits centred on its parent at unit
            // scale.
            result.gameObject.transform.localPosition = Vector3.zero;
            result.gameObject.transform.localScale = Vector3.one;

            return result;
        }
    }
}
