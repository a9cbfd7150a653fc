/*
 * One row of the friend list. Init fills the rank, name and level labels from a Friend,
 * initialises the row's claim button, wires the profile button and applies a FacebookFriendStyle.
 * SetStyle records the style, recolours the labels and the avatar material, and passes the same
 * style to the claim button. Clicking the profile opens the compact player profile at once if the
 * friend's Player is loaded. Otherwise the button stays disabled with a spinner until
 * PlayerRetrieved delivers that player, and then the profile opens.
 */
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using MeltaTro.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// The friend element which hosts the relevant Shard Condenser UI information
    /// </summary>
    public class ShardCondenserFriendElement : MonoBehaviour
    {
        public Text rankLabel;

        public RawImage avatar;
        public Text realNameLabel;
        public Text playerNameLabel;
        public Text headquartersLabel;
        public Text headquartersLevelLabel;
        public ShardCondenserFriendClaimButton claimButton;

        public Button profileButton;
        public Image profileIcon;
        public Image profileSpinner;

        public Image socialIcon;

        private Material avatarMaterial;

        private Friend friend;
        /// <summary>
        /// Last style passed to SetStyle, readable through CurrentStyle.
        /// </summary>
        private FacebookFriendStyle currentStyle;

        /// <summary>
        /// Avatar tint for the greyed-out styles, used with zero saturation.
        /// </summary>
        private static Color ImageInactiveColour = new Color(0.41f, 0.49f, 0.74f);

        #region Properties

        public Friend Friend
        {
            get { return friend; }
        }

        public FacebookFriendStyle CurrentStyle
        {
            get { return currentStyle;  }
        }
        #endregion

        public void Init(int rank, FacebookFriendStyle style, Friend friend)
        {
            this.friend = friend;
            // The material copy must exist before SetStyle below writes shader properties to it.
            InitMaterial();
            // Starts the claim button's shard lookup for this friend, which may finish later.
            claimButton.Init(friend);

            rankLabel.text = rank.ToString();

            realNameLabel.text = friend.RealName;
            playerNameLabel.text = friend.TargetName;
            headquartersLevelLabel.text = friend.TargetLevel.ToString();

            SetStyle(style);

            // Each Init call adds one more listener to the profile button.
            profileButton.onClick.AddListener(OnProfileClick);

            socialIcon.sprite = ResourceManager.GetSocialIcon("FacebookLogoSmall");
        }

        #region Picture Setters
        /// <summary>
        /// A null texture is only logged. The texture is also skipped if the avatar image has
        /// already been destroyed, as the picture can arrive after the row is gone.
        /// </summary>
        public void SetPictureTexture(Texture pictureTexture)
        {
            if (pictureTexture != null)
            {
                if (!avatar.IsDestroyed())
                {
                    avatar.texture = pictureTexture;
                }
            }
            else
            {
                LogUtils.Log("No avatar picture");
            }
        }
        #endregion

        // We need material references, because we change
        // appearance by changing properties on the material
        private void InitMaterial()
        {
            // We don't maintain this material as a reference, because while changing state etc,
            // it may be changed by the unity button.
            if (avatarMaterial == null)
            {
                // The copy keeps avatar tinting local to this row instead of changing the shared
                // material.
                avatarMaterial = Instantiate(avatar.material);
                avatar.material = avatarMaterial;
            }
        }

        #region Style State Setters

        public void SetStyle(FacebookFriendStyle style)
        {
            currentStyle = style;
            InitMaterial();

            // Only Active gets the highlighted look. Inactive, Claimed and Unclaimable all grey
            // out the row, while the claim button still tells Claimed apart.
            switch (style)
            {
                case FacebookFriendStyle.Active:
                    StyleActive();
                    break;
                case FacebookFriendStyle.Inactive:
                case FacebookFriendStyle.Claimed:
                case FacebookFriendStyle.Unclaimable:
                    StyleInactive();
                    break;
            }

            // Passing the same style keeps the row and its claim button in step.
            claimButton.SetStyle(style);
        }

        private void StyleActive()
        {
            rankLabel.color = TextUtils.highlightedColor;
            rankLabel.fontStyle = FontStyle.Bold;
            SetImageStatus(avatarMaterial, true);
            realNameLabel.color = Color.white;
            playerNameLabel.color = Color.white;
            headquartersLabel.color = Color.white;
            headquartersLevelLabel.color = TextUtils.orangeColor;
        }

        private void StyleInactive()
        {
            rankLabel.color = TextUtils.inactiveColor;
            rankLabel.fontStyle = FontStyle.Normal;
            SetImageStatus(avatarMaterial, false);
            realNameLabel.color = TextUtils.inactiveColor;
            playerNameLabel.color = TextUtils.inactiveColor;
            headquartersLabel.color = TextUtils.inactiveColor;
            headquartersLevelLabel.color = TextUtils.inactiveColor;
        }
        #endregion

        #region Friend Profile

        private void OnProfileClick()
        {
            PlayerContainer container = Player.GetContainer(friend.Target);
            Player targetPlayer = container.LookupPlayer();
            
            // Player is not yet available - lock ourselves.
            if (targetPlayer == null)
            {
                // The disabled button and spinner also stop further clicks from adding more
                // subscriptions while the load is pending.
                ButtonUtils.ChangeButtonType(ButtonType.DisabledSmall, profileButton);
                profileIcon.color = TextUtils.inactiveColor;
                profileSpinner.gameObject.SetActive(true);
                // Load Player - This subscribes to the events we need to reset our state.
                container.PlayerRetrieved += OnPlayerRetrieved;
            }
            else
            {
                OpenPlayerProfile(targetPlayer);
            }
        }

        private void OnPlayerRetrieved(object sender, EventArgs e)
        {
            // Stops if the row was destroyed while the player was loading.
            if (this.IsDestroyed())
            {
                return;
            }

            var player = sender as Player;
            // The sender is expected to be the retrieved Player; anything else is logged and
            // ignored.
            if (player == null)
            {
                LogUtils.LogError("ShardCondenserFriendElement - Did not receive a player");
                return;
            }

            // The container is found again from the received player's id. For this friend it is
            // the same container that OnProfileClick subscribed to.
            PlayerContainer container = Player.GetContainer(player.UniqueId);
            container.PlayerRetrieved -= OnPlayerRetrieved;

            // Only the player for this row restores the button and opens the profile. A different
            // player leaves the spinner running.
            if (player.UniqueId == friend.Target)
            {
                ButtonUtils.ChangeButtonType(ButtonType.PrimaryActiveSmall, profileButton);
                profileIcon.color = Color.white;
                profileSpinner.gameObject.SetActive(false);

                OpenPlayerProfile(player);

                // Also removes the handler from PlayerEvents.PlayerUpdateEvent, but only when a
                // PlayerEvents instance exists.
                PlayerEvents playerEvents = PlayerEvents.Get();
                if (playerEvents != null)
                {
                    playerEvents.PlayerUpdateEvent -= OnPlayerRetrieved;
                }
            }
        }

        private void OpenPlayerProfile(Player player)
        {
            // Without a UIController no profile is shown.
            UIController uiController = UIController.GetUIController();
            if (uiController == null)
            {
                return;
            }

            // The single compact profile panel is reused, so it is re-initialised with this player
            // each time before being shown.
            var profilePanel = uiController.playerProfileCompact;
            profilePanel.Init(player);
            ActivityManager.Show(profilePanel);
        }

        #endregion

        #region Style State Setters

        /// <summary>
        /// Same mapping as the claim button's icon: white with _Sat 1 when enabled,
        /// ImageInactiveColour with _Sat 0 when disabled.
        /// </summary>
        private void SetImageStatus(Material material, bool enabled)
        {
            if (enabled)
            {
                material.SetColor("_Color", Color.white);
                material.SetFloat("_Sat", 1f);
            }
            else
            {
                material.SetColor("_Color", ImageInactiveColour);
                material.SetFloat("_Sat", 0f);
            }
        }

        #endregion
    }
}
