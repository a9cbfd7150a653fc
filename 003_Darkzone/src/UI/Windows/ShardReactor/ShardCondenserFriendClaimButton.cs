/*
 * A claim button for one friend's daily shard gift. Init stores the friend, gives the icon its own
 * copy of its material, and shows the amount that FriendUtils.CalculateFriendPremiumCurrency gives
 * for the current and target players. If the target player is not loaded yet, the amount is filled
 * in when the container's PlayerRetrieved event fires. SetStyle switches between the claimed and
 * unclaimed containers and tints the icon through the copied material. A successful claim marks
 * the friend as collected and later credits the cached amount to the current player.
 */
using Game.Task;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using MeltaTro.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Windows.ShardReactor
{
    /// <summary>
    /// Simple button which handles a Shard Claim from a friend
    /// </summary>
    public class ShardCondenserFriendClaimButton : MonoBehaviour
    {
        public Image shardIcon;
        public Text shardValueText;
        public GameObject claimedContainer;
        public GameObject unclaimedContainer;
        public Button claimButton;

        private Friend friend;
        private Material iconMaterial;
        /// <summary>
        /// Set only by UpdateShardDisplay and credited by OnFriendCollectedEvent, so it is still 0
        /// if the target player had not loaded before the claim went through.
        /// </summary>
        private long shardValue;

        /// <summary>
        /// Tint for the disabled icon, applied together with zero saturation in SetImageStatus.
        /// </summary>
        private static Color ImageInactiveColour = new Color(0.41f, 0.49f, 0.74f);

        private void Awake()
        {
            // Wired once in Awake rather than in Init, so calling Init again does not stack click
            // handlers.
            claimButton.onClick.AddListener(OnClaimClick);
        }

        public void Init(Friend friend)
        {
            this.friend = friend;
            // The material copy has to exist before SetStyle writes _Color and _Sat to it;
            // SetStyle also calls InitMaterial in case it runs first.
            InitMaterial();

            TryUpdateShardDisplay();
        }

        // Attempt to display the expected amount of shards the player will gain from this friend
        // Data is async, so this may need to wait until it is available
        private void TryUpdateShardDisplay()
        {
            PlayerContainer container = Player.GetContainer(friend.Target);
            Player targetPlayer = container.LookupPlayer();

            if (targetPlayer == null)
            {
                // Deferred path: OnPlayerRetrieved removes itself on the first retrieval, so each
                // wait ends with one display update.
                container.PlayerRetrieved += OnPlayerRetrieved;
            }
            else
            {
                UpdateShardDisplay(targetPlayer);
            }
        }

        // Once the player is available, we can update the display of shards
        private void OnPlayerRetrieved(object sender, EventArgs e)
        {
            var player = sender as Player;
            PlayerContainer container = Player.GetContainer(player.UniqueId);
            container.PlayerRetrieved -= OnPlayerRetrieved;

            // The handler is removed before this check, so a button destroyed during loading does
            // not stay attached to the container.
            if (this.IsDestroyed())
            {
                return;
            }

            UpdateShardDisplay(player);
        }

        private void UpdateShardDisplay(Player targetPlayer)
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            shardValue = FriendUtils.CalculateFriendPremiumCurrency(currentPlayer, targetPlayer);
            SetShardValue(shardValue);
        }

        private void InitMaterial()
        {
            // We don't maintain this material as a reference, because while changing state etc,
            // it may be changed by the unity button.
            if (iconMaterial == null)
            {
                // Instantiate makes a per-button copy, so changing _Color and _Sat does not tint
                // every image that shares the original material asset.
                iconMaterial = Instantiate(shardIcon.material);
                shardIcon.material = iconMaterial;
            }
        }

        #region Style State Setters

        public void SetStyle(FacebookFriendStyle style)
        {
            InitMaterial();

            // Unclaimable and Inactive share the disabled look. Claimed only swaps containers and
            // leaves the button type and icon tint as they were.
            switch (style)
            {
                case FacebookFriendStyle.Claimed:
                    ClaimedStyle();
                    break;
                case FacebookFriendStyle.Active:
                    ActiveStyle();
                    break;
                case FacebookFriendStyle.Unclaimable:
                case FacebookFriendStyle.Inactive:
                    InactiveStyle();
                    break;

            }
        }

        public void SetShardValue(long value)
        {
            shardValueText.text = value.ToString();
        }

        /// <summary>
        /// Enabled means a white tint with full saturation (_Sat 1). Disabled means
        /// ImageInactiveColour with no saturation (_Sat 0).
        /// </summary>
        private void SetImageStatus(bool enabled)
        {
            if(enabled)
            {
                iconMaterial.SetColor("_Color", Color.white);
                iconMaterial.SetFloat("_Sat", 1f);
            }
            else
            {
                iconMaterial.SetColor("_Color", ImageInactiveColour);
                iconMaterial.SetFloat("_Sat", 0f);
            }
        }

        public void ClaimedStyle()
        {
            claimedContainer.SetActive(true);
            unclaimedContainer.SetActive(false);
        }

        public void ActiveStyle()
        {
            claimedContainer.SetActive(false);
            unclaimedContainer.SetActive(true);

            // Only small buttons are styled appropriately
            ButtonUtils.ChangeButtonType(ButtonType.GreenActive, claimButton);
            SetImageStatus(true);
        }

        public void InactiveStyle()
        {
            claimedContainer.SetActive(false);
            unclaimedContainer.SetActive(true);

            ButtonUtils.ChangeButtonType(ButtonType.Disabled, claimButton);
            SetImageStatus(false);
        }

        #endregion

        #region Event Handlers

        private void OnClaimClick()
        {
            var collectTask = new FriendCollectTask(friend);
            // Only a successful Execute subscribes to the collected event, stamps
            // LastCollectedTime with server seconds and switches to Claimed. A failed Execute
            // leaves the button unchanged and clickable.
            if (collectTask.Execute())
            {
                collectTask.FriendCollectedEvent += OnFriendCollectedEvent;
                friend.LastCollectedTime = TimerManager.GetServerTimeSeconds();
                SetStyle(FacebookFriendStyle.Claimed);
            }
        }

        private void OnFriendCollectedEvent(object sender, EventArgs e)
        {
            Player currentPlayer = Player.GetCurrentPlayer();
            // Credits the amount computed for display, not a value returned by the task.
            currentPlayer.CurrencySet.Add(PlayerUtils.GetPremiumCurrency(), shardValue);
        }
        #endregion
    }
}
