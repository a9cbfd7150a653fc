/*
 * Runs a window telling the player their realm shuts down, listing the move-pack rewards and
 * letting them view the realm they may move to. Init stores the target realm and formats its
 * shutdown time. Start builds one reward entry per item in the player_move_pack mold. The view
 * click disables the button and starts a ViewRegionAction for the first allowed relocation realm.
 * When that action completes, either at once or later through its event, the handler re-enables
 * the button and closes the window. For alliance members it then collects the members already in
 * the new realm and passes them to RegionUtils.FindHivePosition.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.UI;
using Item = MeltaTro.Data.Item;
using Player = MeltaTro.Data.Player;
using Realm = MeltaTro.Data.Realm;

using SystemDateTime = System.DateTime;
using System.Collections.Generic;
using System;

public class RegionTransferInfoPanel : WindowPanel
{
    public GameObject rewardPrefab;

    public GameObject rewardsContainer;

    public Button visitNewRegionButton;

    public GameObject visitNewRegionSpinner;

    public Text visitNewRegionLabel;

    public Text timerValue;

    /// <summary>
    /// Key for the shutdown label used in Init. The attribute holds its default text.
    /// </summary>
    [Translate("Shutdown Date:")]
    public const string ShutdownDate = "region_shutdown_date";

    /// <summary>
    /// Set by Init and read by the view click and by member filtering. Both read
    /// relocateAllowed[0], so the realm needs at least one allowed entry.
    /// </summary>
    private Realm targetRealm;

    /// <summary>
    /// Kept in a field so the completion handler can unsubscribe from the same action it listened
    /// to.
    /// </summary>
    private ViewRegionAction regionAction;

    private void Start()
    {
        // Rewards are built in Start, so they are built once per instance, whatever Init is later
        // called with.
        UpdateMergeRewards();
        visitNewRegionButton.onClick.AddListener(OnViewRegionClick);
    }

    public void Init(Realm realm)
    {
        targetRealm = realm;

        // ShutdownTime is read as Unix seconds. ToLocalTime below treats the resulting Unspecified
        // DateTime as UTC when converting.
        System.DateTimeOffset dateTimeOffset = CommonTimeUtils.FromUnixTimeSeconds(realm.ShutdownTime);
        System.DateTime dateTime = dateTimeOffset.DateTime;

        string shutdownDate = TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry(ShutdownDate), TextUtils.mainHex);

        // The "f" pattern gives a full date with a short time. It uses the current culture when
        // the player has no language set and the player's language otherwise. The CultureInfo
        // constructor throws for a culture name the runtime doesn't recognise.
        if (Player.GetCurrentPlayer().Language == null)
        {
            timerValue.text = shutdownDate + " " + dateTime.ToLocalTime().ToString("f");
        }
        else
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(Player.GetCurrentPlayer().Language);
            timerValue.text = shutdownDate + " " + dateTime.ToLocalTime().ToString("f", culture);
        }
    }

    private void UpdateMergeRewards()
    {
        // Each contained mold becomes one prefab instance under the container, initialised with
        // that mold's subtype.
        ItemMold moldReward = MoldManager.Get().GetMold<ItemMold>("player_move_pack");
        ItemMold[] rewardItems = moldReward.contains;
        for (int i = 0; i < rewardItems.Length; i++)
        {
            GameObject rewardItem = UnityUtils.Instantiate2D(rewardPrefab, rewardsContainer);
            RegionMergeRewardDetails rewardItemComponent = rewardItem.GetComponent<RegionMergeRewardDetails>();
            rewardItemComponent.Init(rewardItems[i].subtype);
        }
    }

    private void OnViewRegionClick()
    {
        // The button is greyed and the spinner shown until the action reports completion.
        ToggleViewNewRegionButtonStyle(false);

        long newRealmUid = targetRealm.relocateAllowed[0].Realm;
        regionAction = new ViewRegionAction(newRealmUid);

        // True means the action finished at once, so the handler runs directly. Otherwise the
        // handler waits for RegionCompleted.
        bool itemUsed = regionAction.ShowRegion();
        if(itemUsed)
        {
            OnRegionCompleted();
        }
        else
        {
            regionAction.RegionCompleted += OnRegionCompleted;
        }
    }

    private void OnRegionCompleted()
    {
        // Removing a handler that was never added does nothing, so this is harmless on the
        // direct-call path.
        regionAction.RegionCompleted -= OnRegionCompleted;

        ToggleViewNewRegionButtonStyle(true);
        ActivityManager.Close(true);

        Player player = Player.GetCurrentPlayer();
        // Member lookup happens only for players in an alliance whose network alliance data is
        // present.
        if (player.HasAlliance() && player.NetworkAlliance != null)
        {
            GetAllianceMembers(player);
        }
    }

    private void ToggleViewNewRegionButtonStyle(bool active)
    {
        ButtonType buttonType = active ? ButtonType.Primary : ButtonType.Disabled;
        ButtonUtils.ChangeButtonType(buttonType, visitNewRegionButton);
        visitNewRegionLabel.color = active ? Color.white : TextUtils.inactiveColor;

        visitNewRegionSpinner.SetActive(!active);
    }

    private void GetAllianceMembers(Player player)
    {
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession == null)
        {
            return;
        }

        AllianceContainer allianceContainer = gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
        List<Player> members = allianceContainer.LookupMembers();

        // A null list means the cache doesn't have members yet, so the panel waits for
        // MembersRetrieved.
        if (members == null)
        {
            allianceContainer.MembersRetrieved += OnMembersRetrieved;
        }
        else
        {
            HandleMembersRetrieved(player, members);
        }
    }

    /// <summary>
    /// The current player and session are read again because time has passed since the request. The
    /// member list is taken from the sender, and a sender that isn't a List&lt;Player&gt; ends the
    /// handler after it unsubscribes.
    /// </summary>
    private void OnMembersRetrieved(object sender, EventArgs e)
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }

        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession == null)
        {
            return;
        }

        AllianceContainer allianceContainer = gameSession.GetAllianceSystemCache().GetContainer(player.allianceUID.GetUniqueId());
        allianceContainer.MembersRetrieved -= OnMembersRetrieved;

        List<Player> members = sender as List<Player>;
        if(members == null)
        {
            return;
        }

        HandleMembersRetrieved(player, members);
    }

    private void HandleMembersRetrieved(Player player, List<Player> members)
    {
        // Keeps only members whose realm id equals the relocation target. FindHivePosition is
        // called only when at least one member qualifies.
        long newRealmUid = targetRealm.relocateAllowed[0].Realm;
        List<Player> currentRegionMembers = new List<Player>();
        for (int i = 0; i < members.Count; i++)
        {
            if (members[i].realmUID.GetUniqueId() == newRealmUid)
            {
                currentRegionMembers.Add(members[i]);
            }
        }

        if(currentRegionMembers.Count > 0)
        {
            RegionUtils.FindHivePosition(currentRegionMembers);
        }
    }

    public override bool BlockInput()
    {
        return true;
    }
}
