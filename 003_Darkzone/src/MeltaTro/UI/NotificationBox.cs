/*
 * Shows a modal notification box with a title, a message, a style and optional buttons. Show loads
 * the prefab from NotificationBoxResources and instantiates it. It then sets the title, buttons,
 * style and message, and finally calls Resize so the height fits the text and button strip. The
 * box is parented to the current scene's canvas and handed to ActivityManager in one of three
 * ways, picked by display type. Any button click, the close button included, stores a
 * NotificationBoxResult in the inherited result field and closes the box. Destroy removes the
 * background blur only when no activity remains open.
 */
using MeltaTro.UI;
using System;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.UI;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace MeltaTro.UI
{
    public class NotificationBox : UnityNotificationBox
    {
        private const int minSize = 270;

        /// <summary>
        /// Height in pixels reserved above the message text. Resize adds it into the box height.
        /// </summary>
        public int textTop = 120;

        public int textBottom = 116;

        /// <summary>
        /// Height of the button strip. It counts toward the box height only when at least one
        /// button was added.
        /// </summary>
        public int buttonPanelHeight = 150;

        public Button closeButton;

        public Image icon;

        public Image notificationBackground;

        public GameObject buttonPanel;

        public GameObject windowPanel;

        /// <summary>
        /// Set by SetButtons and read by Resize, so SetButtons has to run first.
        /// </summary>
        private bool hasButtons;

        public void Awake()
        {
            // The close button reports NotificationBoxResult.Close, which lets callers tell a
            // dismissal apart from a choice made with a styled button.
            closeButton.onClick.AddListener(delegate
            {
                OnClick(NotificationBoxResult.Close);
            });
        }

        protected override void Destroy()
        {
            // The guard keeps the blur from being disabled twice and keeps the GameObject from
            // being destroyed twice when Destroy is called again.
            if (destroyed)
            {
                return;
            }

            if (gameObject == null)
            {
                return;
            }

            destroyed = true;
            DisableBlurBackground();

            Object.Destroy(gameObject);
        }

        protected void DisableBlurBackground()
        {
            // The blur is shared with other panels, so it is turned off only when no activity is
            // still showing.
            UIController uIController = UIController.GetUIController();
            if (uIController != null && uIController.panelBackgroundBlur != null &&
                !ActivityManager.HasActivity())
            {
                uIController.panelBackgroundBlur.Disable();
            }
        }

        private void Resize()
        {
            RectTransform rectTransform = gameObject.transform as RectTransform;
            RectTransform buttonPanelRect = buttonPanel.transform as RectTransform;
            RectTransform windowPanelRect = windowPanel.transform as RectTransform;
            int buttonStripHeight = (!hasButtons) ? 0 : buttonPanelHeight;
            // Example: with buttons, text 40 tall gives 120 + 40 + 116 + 150 = 426. Without
            // buttons, text 20 tall gives 256, which the floor of 270 raises to 270.
            float boxHeight = textTop + messageText.preferredHeight + textBottom + buttonStripHeight;
            rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, Math.Max(boxHeight, 270f));
            // Without buttons the window and button panels keep their prefab layout. With buttons,
            // the window's bottom edge is raised by the strip height and the strip is stretched to
            // that height.
            if (hasButtons)
            {
                windowPanelRect.offsetMin = new Vector2(
                    windowPanelRect.offsetMin.x,
                    buttonStripHeight
                );
                buttonPanelRect.sizeDelta = new Vector2(
                    0f,
                    buttonStripHeight
                );
            }
        }

        public virtual void SetStyle(NotificationStyle style, NotificationBoxResources resources)
        {
            // The enum's integer value indexes three parallel arrays, so each array needs an entry
            // for every NotificationStyle value.
            int styleIndex = (int)style;
            notificationBackground.sprite = resources.notificationBackgrounds[styleIndex];
            icon.sprite = resources.notificationIcons[styleIndex];
            headerText.color = resources.notificationColors[styleIndex];
        }

        public virtual void SetButtons(NotificationButtonStyle[] buttons, NotificationBoxResources resources)
        {
            // Null and an empty array are treated the same way: no buttons are created, and Resize
            // leaves out the strip height.
            hasButtons = buttons != null && buttons.Length > 0;
            if (!hasButtons)
            {
                return;
            }

            for (int i = 0; i < buttons.Length; i++)
            {
                NotificationButtonStyle notificationButtonStyle = buttons[i];
                GameObject buttonObject = UnityUtils.Instantiate2D(resources.buttonPrefab.gameObject, buttonPanel);
                NotificationBoxButton boxButton = buttonObject.GetComponent<NotificationBoxButton>();
                // The color enum's integer value indexes buttonSprites.
                boxButton.buttonImage.sprite = resources.buttonSprites[(int)notificationButtonStyle.color];
                boxButton.buttonText.text = LanguageContext.GetScriptLanguageEntry(notificationButtonStyle.textTag, null);
                Button button = buttonObject.GetComponent<Button>();
                // Each pass through the loop declares a new local, so each listener reports its
                // own button's result.
                NotificationBoxResult result = notificationButtonStyle.result;
                button.onClick.AddListener(delegate
                {
                    OnClick(result);
                });
            }
        }

        private void OnClick(NotificationBoxResult messageBoxResult)
        {
            // The field is inherited. Writing it before Close means it already holds the choice
            // while the box closes.
            result = messageBoxResult;
            Close();
        }

        public static NotificationBox Show(string title, string message)
        {
            // The short overloads default to OnTop, which shows the box as a popup, while the
            // params overload below defaults to OnActivityTop.
            return Show(title, message, NotificationStyle.Info, NotificationBoxDisplayType.OnTop,
                NotificationButtonStyle.DefaultButtonOk);
        }

        public static NotificationBox Show(string title, string message, NotificationStyle style)
        {
            return Show(title, message, style, NotificationBoxDisplayType.OnTop, NotificationButtonStyle.DefaultButtonOk);
        }

        public static NotificationBox Show(string title, string message, NotificationStyle style,
            params NotificationButtonStyle[] buttons)
        {
            return Show(title, message, style, NotificationBoxDisplayType.OnActivityTop, buttons);
        }

        public static NotificationBox Show(string title, string message, NotificationStyle style,
            NotificationBoxDisplayType displayType, params NotificationButtonStyle[] buttons)
        {
            NotificationBoxResources notificationPanelResources = ResourceManager.GetNotificationPanelResources();
            NotificationBox notificationBox =
                (!(notificationPanelResources != null)) ? null : notificationPanelResources.notificationPrefab;
            if (notificationBox == null)
            {
                LogUtils.LogError("Notification Panel Prefab does not exist");
                return null;
            }

            // The order of the calls below matters. Resize reads hasButtons, which SetButtons
            // sets, and it reads the text's preferred height, which depends on SetMessage.
            NotificationBox instance = Instantiate(notificationBox);
            instance.SetTitle(title);
            instance.SetButtons(buttons, notificationPanelResources);
            instance.SetStyle(style, notificationPanelResources);
            instance.SetMessage(message);
            instance.Resize();
            BasicScene basicScene = (BasicScene)GameManager.GetSceneManagerHelper().GetScene();
            if (basicScene == null)
            {
                LogUtils.LogError("Scene is not set.");
                return null;
            }

            Canvas canvas = basicScene.GetCanvas();
            if (canvas != null)
            {
                instance.transform.SetParent(canvas.transform);
            }
            else
            {
                LogUtils.LogWarning("Canvas is not set.");
            }

            // OnActivityTop shows the box on the current activity, OnNewActivity opens a new
            // activity for it, and any other value shows it as a popup panel.
            if (displayType == NotificationBoxDisplayType.OnActivityTop)
            {
                ActivityManager.Show(instance, true);
            }
            else if (displayType == NotificationBoxDisplayType.OnNewActivity)
            {
                ActivityManager.NewActivity(instance, false);
            }
            else
            {
                ActivityManager.Show(instance, PanelType.Popup, true);
            }

            // Unity's SetParent(Transform) keeps the world position by default, so position and
            // scale are reset to sit the box at the canvas centre at its natural size.
            instance.gameObject.transform.localPosition = Vector3.zero;
            instance.gameObject.transform.localScale = Vector3.one;
            return instance;
        }
    }
}
