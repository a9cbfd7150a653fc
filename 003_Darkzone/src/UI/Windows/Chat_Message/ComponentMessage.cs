/*
 * Base behaviour for one chat message in the UI, filling in title, portrait, body text, VIP badge
 * and player title. It also keeps a relative sent-time label up to date. Subclasses supply the
 * message through the abstract Message property. While enabled, a coroutine rewrites the time
 * label at a rate that slows as the message ages, and disabling stops it and drops any pending
 * profile lookup. Clicking the profile button shows a compact profile of the sender, waiting for
 * the player data when it is not loaded yet.
 */
using System;
using System.Collections;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.Chat_Message {
    public abstract class ComponentMessage : MonoBehaviour {
        public enum SourceType {
            Player,
            Other,
            Admin,
            System,
            Unknown,
        }

        public SourceType sourceType;
        public Text titleText;
        public Text timeLabelText;
        public Image portraitImage;
        public Text contentText;
        public Button profileButton;

        /*Vip UI - not all ComponentMessages need this, so these don't need to be set in the inspector*/
        public Image vipImage;
        public Image vipGlowImage;
        public Text vipLevelText;

        /*Title UI - not all ComponentMessages need this, so these don't need to be set in the inspector*/
        public Text titleName;
        public Image titleIcon;

        /// <summary>
        /// Handle of the running time-label loop, kept so it can be stopped before a new one starts
        /// or when the object is disabled.
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// Container whose PlayerRetrieved event is subscribed while a profile lookup is pending;
        /// null when nothing is pending.
        /// </summary>
        private PlayerContainer profileContainer;

        public abstract IMessage Message { get; }

        public virtual void Awake() {
            if (profileButton != null) {
                profileButton.onClick.AddListener(OnProfileClick);
            }
        }

        protected void SetTitleText(string text) {
            if (titleText == null) {
                LogUtils.LogError("Cannot set text as titleText is null!");
                return;
            }

            titleText.text = text;
        }

        protected void SetSprite(long sender, int icon) {
            Player player = Player.GetCurrentPlayer();
            
            // For the current player's own messages, the icon of the hero they have now replaces
            // the given one.
            if (sender == player.UniqueId && player.GetHero() != null) {
                icon = player.GetHero().Icon;
            }
            
            string iconName = EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType) icon);
            Sprite sprite = ResourceManager.GetHeroThumbnailSpriteResource(iconName);
            SetPortraitSprite(sprite);
        }

        protected void SetPortraitSprite(Sprite sprite) {
            if (portraitImage == null) {
                LogUtils.LogError("Cannot set sprite as portraitImage is null!");
                return;
            }

            portraitImage.sprite = sprite;
        }

        protected void SetContentText(string text) {
            if (contentText == null) {
                LogUtils.LogError("Cannot set text as contentText is null!");
                return;
            }

            contentText.text = text;
        }

        protected void SetVipValues(int level, bool isActive) {
            vipLevelText.text = level.ToString();
            vipGlowImage.enabled = isActive;
            // An active VIP shows the glow and a white badge; an inactive one hides the glow and
            // tints the badge with the secondary colour.
            if (isActive) {
                vipImage.color = Color.white;
            }
            else {
                vipImage.color = TextUtils.secondary1Color;
            }
        }

        protected void SetTitle(string titleSubtype) {
            // Rows without title UI skip this silently, since these fields are optional.
            if (titleIcon == null || titleName == null) {
                return;
            }

            // A null or empty subtype hides both the icon and the name.
            bool hasTitle = !string.IsNullOrEmpty(titleSubtype);
            titleIcon.gameObject.SetActive(hasTitle);
            titleName.gameObject.SetActive(hasTitle);

            if (hasTitle) {
                TitleMold moldBase = MoldManager.Get().GetMold<TitleMold>(titleSubtype);
                titleName.text = LanguageContext.GetServerLanguageEntry(moldBase.name);
                LayoutElement layoutElement = titleIcon.gameObject.GetComponent<LayoutElement>();
                string defenderTitle = AllianceUtils.GetMotherShipLeaderTitle();
                // The mothership leader title gets its own orange styling and a larger 90 by 70
                // icon.
                if (titleSubtype.Equals(defenderTitle)) {
                    titleName.color = TextUtils.orangeColor;
                    titleIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
                    if (layoutElement != null) {
                        layoutElement.minHeight = 70.0f;
                        layoutElement.minWidth = 90.0f;
                        layoutElement.preferredHeight = 70.0f;
                        layoutElement.preferredWidth = 90.0f;
                    }
                } else {
                    StatMold[] stats = moldBase.stats;
                    // The title counts as a buff when its first stat modifier is zero or more, and
                    // with no stats it is shown as a debuff. Example: a first modifier of 0 gives
                    // the friendly colour and buff icon, while -5 gives the enemy colour and
                    // debuff icon.
                    bool isBuff = stats != null && stats.Length > 0 && stats[0].modifier >= 0;
                    titleName.color = isBuff ? TextUtils.friendlyColor : TextUtils.enemyColor;
                    titleIcon.sprite = isBuff
                        ? ResourceManager.GetTitleSpriteResource("icon_title_buff")
                        : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
                    if (layoutElement != null) {
                        layoutElement.minHeight = 60.0f;
                        layoutElement.minWidth = 60.0f;
                        layoutElement.preferredHeight = 60.0f;
                        layoutElement.preferredWidth = 60.0f;
                    }
                }
            }
        }

        public virtual void OnEnable() {
            BeginTimeCoroutine();
        }

        protected void BeginTimeCoroutine() {
            if (Message != null && isActiveAndEnabled) {
                // Stops any earlier loop first, so two coroutines never update the same label.
                KillCoroutine();

                coroutine = StartCoroutine(TimeUpdate());
            }
        }

        private IEnumerator TimeUpdate() {
            // The refresh rate follows the label's precision: every second under a minute, every
            // minute under an hour, and every hour after that.
            while (isActiveAndEnabled) {
                TimeSpan timeElapsed = UpdateTimeDisplay();

                if (timeElapsed.TotalMinutes < 1) {
                    yield return UnityUtils.WaitOneSecond;
                }
                else if (timeElapsed.TotalHours < 1) {
                    yield return UnityUtils.WaitOneMinute;
                }
                else {
                    yield return UnityUtils.WaitOneHour;
                }
            }

            yield return null;
        }

        private TimeSpan UpdateTimeDisplay() {
            long now = TimerManager.GetServerTimeSeconds();

            // Age is server time minus the sent time, both counted in seconds.
            TimeSpan timeElapsed = TimeSpan.FromSeconds(now - Message.SentTime);

            // Messages under a minute old show no label. Example: 150 seconds gives TotalMinutes
            // 2.5 and a minutes_ago label with 2, and 26 hours gives a days_ago label with 1.
            if (timeElapsed.TotalMinutes < 1) {
                timeLabelText.text = string.Empty;
            }
            else if (timeElapsed.TotalHours < 1) {
                // Minutes is the 0 to 59 component, which equals the whole minutes elapsed because
                // this branch is under an hour.
                timeLabelText.text = string.Format(LanguageContext.GetScriptLanguageEntry("minutes_ago"), timeElapsed.Minutes);
            }
            else if (timeElapsed.TotalDays < 1) {
                timeLabelText.text = string.Format(LanguageContext.GetScriptLanguageEntry("hours_ago"), timeElapsed.Hours);
            }
            else {
                timeLabelText.text = string.Format(LanguageContext.GetScriptLanguageEntry("days_ago"), timeElapsed.Days);
            }

            return timeElapsed;
        }

        protected void OnProfileClick() {
            // Drops any earlier pending lookup, so only the latest click can open a profile.
            ClearProfileContainer();

            profileContainer = Player.GetContainer(Message.Sender);
            Player player = profileContainer.LookupPlayer();

            if (player == null) {
                // When the player is not cached yet, the profile opens later from the retrieval
                // callback.
                profileContainer.PlayerRetrieved += OnProfilePlayerRetrieved;
            }
            else {
                StartProfile(player);
            }
        }

        protected void OnProfilePlayerRetrieved(object sender, EventArgs e) {
            ClearProfileContainer();

            Player player = sender as Player;
            // Opens the profile only if the retrieved player is the one who sent this message.
            if (player.UniqueId == Message.Sender) {
                StartProfile(player);
            }
        }

        private void StartProfile(Player targetPlayer) {
            UIController uiController = UIController.GetUIController();
            // Without a UI controller there is nowhere to show the profile, so the click is
            // ignored.
            if (uiController == null) {
                return;
            }

            PlayerProfileCompact profile = uiController.playerProfileCompact;
            profile.Init(targetPlayer);

            ActivityManager.Show(profile, PanelType.Panel_1, false);
        }

        protected virtual void Cleanup() {
            KillCoroutine();
            ClearProfileContainer();
        }

        private void KillCoroutine() {
            if (coroutine != null) {
                StopCoroutine(coroutine);

                coroutine = null;
            }
        }

        protected void ClearProfileContainer() {
            if (profileContainer != null) {
                profileContainer.PlayerRetrieved -= OnProfilePlayerRetrieved;
                profileContainer = null;
            }
        }

        /// <summary>
        /// Every disable stops the time loop and unsubscribes from any pending profile lookup;
        /// OnEnable starts the loop again.
        /// </summary>
        private void OnDisable() {
            Cleanup();
        }
    }
}
