/*
 * Shows the player's valid friends sorted into active, inactive and claimed containers, along with
 * a claimed-versus-limit counter and a countdown to the daily reset. Each enable runs Init, which
 * builds one panel per shown friend through PopulateFriends and starts a one-second TimeUpdate;
 * OnDisable clears the three panel lists and stops the timer. The three lists mirror what is on
 * screen and are kept in step by moving GameObjects between them. Collect events move panels into
 * or out of claimed, and just after the day rolls over, expired claims move back out. Once claims
 * reach the limit, the remaining active panels are styled Unclaimable.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Game.Task;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientFramework.Time;
using Scripts.Events;
using Scripts.Facebook;

namespace UI.Windows.ShardReactor
{
public class ShardCondenserPanel : WindowPanel
{
    [Translate("[Resets in {0}]")]
    private static readonly string ShardReactorResetTime = "shard_reactor_reset_time";

    [Translate("{0}/{1}")]
    private static readonly string ShardReactorClaimedCount = "shard_reactor_claimed_count";

    [Translate("{0} of your {1} friends are already playing Operation: MeltaTro! You can claim a gift of Shards from up to 10 active friends every day!")]
    private static readonly string ShardReactorInfo = "shard_reactor_info";

    [Translate("Come join me in game!")]
    public static readonly string ShardReactorInviteMsg = "shard_reactor_invite_message";

    public GameObject friendPrefab;
    public Text claimResetTimer;
    public Text claimCountLabel;
    public Slider claimCountSlider;
    public Text infoText;
    public Button inviteFriendsButton;
    public GameObject activePlayerContent;
    public GameObject inactivePlayerContent;
    public GameObject claimedPlayerContent;

    private List<GameObject> activeFriendPanels;
    private List<GameObject> inactiveFriendPanels;
    private List<GameObject> claimedFriendPanels;

    /// <summary>
    /// This boundary sorts friends into claimed, active and inactive. PopulateFriends sets it from
    /// GetMidnightYesterday, and FriendSortPredicate reads it.
    /// </summary>
    private long midnightTime;

	private void Awake()
	{
	    inviteFriendsButton.onClick.AddListener(OnInviteFriendsClick);

	    // Collect events reach OnFriendEvent through this subscription, which is made once here
	    // rather than on each enable.
	    PlayerEvents.HandlePlayerEvents(events =>
	    {
	        events.FriendEvent += OnFriendEvent;
	    });
	}

	private void OnEnable()
	{
		Init();
	}

    public void Init()
    {
        Populate();

        if (!IsInvoking("TimeUpdate"))
        {
            // The zero delay runs the first tick at once, then once a second after that. The guard
            // avoids stacking a second repeat, and OnDisable cancels it.
            InvokeRepeating("TimeUpdate", 0.0f, 1.0f);
        }
    }

    private void TimeUpdate()
    {
        long midnight = CommonTimeUtils.GetMidnight();
        long serverTime = TimerManager.GetServerTimeSeconds();

        long timeRemainingSeconds = midnight - serverTime;
        claimResetTimer.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(ShardReactorResetTime),
            TimeUtils.GetTimeDurationText(timeRemainingSeconds));

        // After the day rolls over, the midnight just passed becomes yesterdayMidnight. For the
        // first 10 seconds past it, each tick rechecks the claimed panels: for example, 4 s past
        // passes the test and 12 s past does not.
        long yesterdayMidnight = midnight - CommonTimeUtils.DaySeconds;
        if (serverTime - yesterdayMidnight < 10)
        {
            CheckClaimedPlayers(yesterdayMidnight);
        }
    }

    private void CheckClaimedPlayers(long midnightTime)
    {
        // The midnightTime parameter hides the field of the same name; here it is the boundary
        // just crossed.
        if (claimedFriendPanels == null)
        {
            return;
        }

        // Expired panels are gathered first because removing them from claimedFriendPanels inside
        // the foreach would change the list being enumerated, which List does not allow.
        List<ShardCondenserFriendElement> expiredClaims = null;
        foreach (GameObject elementGO in claimedFriendPanels)
        {
            var element = elementGO.GetComponent<ShardCondenserFriendElement>();
            if (element.Friend.LastCollectedTime < midnightTime)
            {
                UnityUtils.EnsureList(ref expiredClaims);
                expiredClaims.Add(element);
            }
        }

        if (expiredClaims == null)
        {
            return;
        }

        foreach (var element in expiredClaims)
        {
            var elementGO = element.gameObject;
            claimedFriendPanels.Remove(elementGO);

            // LastCollectedTime is below the boundary here, so only Active or Inactive can come
            // back, and the switch needs no Claimed case.
            var friendStyle = GetFriendStyle(element.Friend, midnightTime);
            switch (friendStyle)
            {
                case FacebookFriendStyle.Active:
                    element.SetStyle(friendStyle);
                    elementGO.transform.SetParent(activePlayerContent.transform);
                    UnityUtils.EnsureList(ref activeFriendPanels);
                    activeFriendPanels.Add(elementGO);
                    break;
                case FacebookFriendStyle.Inactive:
                    element.SetStyle(friendStyle);
                    elementGO.transform.SetParent(inactivePlayerContent.transform);
                    UnityUtils.EnsureList(ref inactiveFriendPanels);
                    inactiveFriendPanels.Add(elementGO);
                    break;
            }
        }
    }

    private void Populate()
    {
        Player player = Player.GetCurrentPlayer();

        int numValidFriends = PlayerUtils.CountValidFriends(player);
        // The friend count is wrapped in bold and TextUtils.highlightedHex colour tags before it
        // is placed into the info template.
        string friendsCountHighlight = "<b>" + TextUtils.AddColorTags(numValidFriends.ToString(), TextUtils.highlightedHex) + "</b>";
        infoText.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(ShardReactorInfo),
            friendsCountHighlight, FriendUtils.GetFriendPlatformString());

        // Panels must exist before SetClaimedFriends runs, because it restyles the active panels
        // once the daily limit is reached.
        PopulateFriends(player);
        SetClaimedFriends(player);
    }

    private void SetClaimedFriends(Player player)
	{
		int countClaimedFriends = GetNumClaimedFriends(player);
		int friendCollectLimit = FriendUtils.GetFriendCollectLimit();

		claimCountLabel.text = StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(ShardReactorClaimedCount),
			countClaimedFriends, friendCollectLimit);

		claimCountSlider.maxValue = friendCollectLimit;
		claimCountSlider.value = countClaimedFriends;

	    // The active panels stay in activeFriendPanels and are only restyled Unclaimable;
	    // GetFriendStyle still reads them as Active.
	    if (countClaimedFriends >= friendCollectLimit)
	    {
	        DeactivateUnclaimed();
	    }
	}

	private void DeactivateUnclaimed()
	{
	    if (activeFriendPanels == null)
	    {
	        return;
	    }

	    foreach (var friendElementGO in activeFriendPanels)
	    {
	        var element = friendElementGO.GetComponent<ShardCondenserFriendElement>();
            element.SetStyle(FacebookFriendStyle.Unclaimable);
	    }
	}

	private int GetNumClaimedFriends(Player player)
	{
		// Counts from player data, not from panels. Removed friends whose collect time falls after
		// the boundary still count, which matches the claimed panels that PopulateFriends keeps
		// for them.
		long midnight = CommonTimeUtils.GetMidnightYesterday();
		List<Friend> validFriends = PlayerUtils.GetValidFriends(player);
		int numClaimedFriends = 0;

		for (int i = 0; i < validFriends.Count; i++)
		{
			Friend friend = validFriends[i];

            var style = GetFriendStyle(friend, midnight);
            if (style == FacebookFriendStyle.Claimed)
			{
				numClaimedFriends++;
			}
		}

		return numClaimedFriends;
	}

	private FacebookFriendStyle GetFriendStyle(Friend friend, long midnightTime)
	{
        // Example with boundary 1000: collected at 1200 is Claimed; collected at 900 and last
        // active at 950 is Inactive; collected at 900 and active at 1100 is Active. Unclaimable
        // never comes from here.
        var style = FacebookFriendStyle.Claimed;
	    if (friend.LastCollectedTime < midnightTime)
	    {
	        if (friend.LastActiveTs < midnightTime)
	        {
	            style = FacebookFriendStyle.Inactive;
	        }
	        else
	        {
	            style = FacebookFriendStyle.Active;
	        }
	    }
        return style;
	}

	private void PopulateFriends(Player player)
	{
	    // This must be set before the Sort below, because FriendSortPredicate reads this field.
	    midnightTime = CommonTimeUtils.GetMidnightYesterday();

		List<Friend> validFriends = PlayerUtils.GetValidFriends(player);
		validFriends.Sort(FriendSortPredicate);

		// Numbers the shown panels from 1 across all three containers, in sorted order; removed
		// friends that are skipped take no number.
		int formationIndex = 1;
	    bool hasMissingImages = false;
	    for (int i = 0; i < validFriends.Count; i++)
		{
			Friend friend = validFriends[i];

			var friendStyle = GetFriendStyle(friend, midnightTime);

		    GameObject panelParent = null;
		    List<GameObject> friendPanels = null;
		    switch (friendStyle)
            {
                case FacebookFriendStyle.Claimed:
                    panelParent = claimedPlayerContent;
                    friendPanels = UnityUtils.EnsureList(ref claimedFriendPanels);
                    break;
                case FacebookFriendStyle.Active:
                    panelParent = activePlayerContent;
                    friendPanels = UnityUtils.EnsureList(ref activeFriendPanels);
                    break;
                case FacebookFriendStyle.Inactive:
                    panelParent = inactivePlayerContent;
                    friendPanels = UnityUtils.EnsureList(ref inactiveFriendPanels);
                    break;
            }

            // A removed friend is shown only while their collect time still falls after the
            // boundary.
            if (friend.Removed && friendStyle != FacebookFriendStyle.Claimed)
            {
                continue;
            }

            var friendElementGO = UnityUtils.Instantiate(friendPrefab, panelParent);
            var friendElement = friendElementGO.GetComponent<ShardCondenserFriendElement>();
            friendElement.Init(formationIndex, friendStyle, friend);

            // Cached textures are applied at once. If any is missing, a single
            // RetrieveFriendImages call runs after the loop, and its results land in
            // SetFriendImage.
            Texture userFacebookPicture = FacebookUtils.GetUserTexture(friend.FacebookId);
            if (userFacebookPicture != null)
            {
                friendElement.SetPictureTexture(userFacebookPicture);
            }
            else
            {
                hasMissingImages = true;
            }

            formationIndex += 1;

            friendPanels.Add(friendElementGO);
        }

	    if (hasMissingImages)
	    {
	        FacebookUtils.RetrieveFriendImages(SetFriendImage);
	    }
	}

    private void SetFriendImage(string userId, Texture2D texture)
    {
        // Images can arrive after the panel has been destroyed, and are dropped in that case.
        if (this.IsDestroyed())
        {
            return;
        }

        // The lists are searched in the order active, inactive, claimed, stopping at the first
        // panel whose FacebookId matches.
        if (!TrySetImageOnFriendPanel(userId, texture, activeFriendPanels)
            && !TrySetImageOnFriendPanel(userId, texture, inactiveFriendPanels))
        {
            TrySetImageOnFriendPanel(userId, texture, claimedFriendPanels);
        }
    }

    private bool TrySetImageOnFriendPanel(string userId, Texture2D texture, List<GameObject> panels)
    {
        if (panels == null)
        {
            return false;
        }

        int count = panels.Count;
        for (int i = 0; i < count; i++)
        {
            var friendPanel = panels[i];
            var friendElement = friendPanel.GetComponent<ShardCondenserFriendElement>();
            if (friendElement.Friend.FacebookId == userId)
            {
                friendElement.SetPictureTexture(texture);
                return true;
            }
        }
        return false;
    }

    private int FriendSortPredicate(Friend friendA, Friend friendB)
    {
        var styleA = GetFriendStyle(friendA, midnightTime);
        var styleB = GetFriendStyle(friendB, midnightTime);

        // When styles differ, Active goes ahead of both Claimed and Inactive. Equal styles sort by
        // TargetLevel, highest first; for example, levels 12 and 30 order as 30, 12.
        if (styleA != styleB)
        {
            switch (styleA)
            {
                case FacebookFriendStyle.Active:
                    if (styleB == FacebookFriendStyle.Inactive)
                    {
                        return -1;
                    }
                    break;
                case FacebookFriendStyle.Claimed:
                case FacebookFriendStyle.Inactive:
                    if (styleB == FacebookFriendStyle.Active)
                    {
                        return 1;
                    }
                    break;
            }

            return -1;
        }

        return friendB.TargetLevel.CompareTo(friendA.TargetLevel);
    }



    private void OnFriendEvent(object sender, EventArgs e)
	{
		var eventArgs = (FriendEventArgs) e;
		FriendEventType eventType = eventArgs.EventType;

		// Only Collect is acted on; other event types fall through with no effect.
		switch (eventType)
		{
			case FriendEventType.Collect:
				HandleFriendCollect((FriendCollectArgs) eventArgs);
				break;
		}
	}

	private void HandleFriendCollect(FriendCollectArgs eventArgs)
	{
	    if (eventArgs.IsSuccess)
	    {
	        MoveFromActiveToClaimed(eventArgs.Friend);
	    }
	    else
	    {
	        MoveFromClaimedToOther(eventArgs.Friend);
	    }

	    var player = Player.GetCurrentPlayer();
        // The claimed count is recomputed from player data after either move, which may restyle
        // active panels Unclaimable.
        SetClaimedFriends(player);
	}

    private void MoveFromActiveToClaimed(Friend friend)
    {
        var friendData = FindFriendData(friend, activeFriendPanels);
        if (friendData.friendGO != null)
        {
            activeFriendPanels.Remove(friendData.friendGO);

            var traform = friendData.friendGO.transform;
            friendData.friendScript.SetStyle(FacebookFriendStyle.Claimed);
            traform.SetParent(claimedPlayerContent.transform);
            UnityUtils.EnsureList(ref claimedFriendPanels);
            claimedFriendPanels.Add(friendData.friendGO);
        }
        else
        {
            Player player = Player.GetCurrentPlayer();
            LogUtils.LogError("MoveFromActiveToClaimed Cannot find FriendData [uid=" + player.UniqueId + ", friend=" +
                              friend.Target + "]");
        }
    }

    private void MoveFromClaimedToOther(Friend friend)
    {
        var friendData = FindFriendData(friend, claimedFriendPanels);
        if (friendData.friendGO != null)
        {
            claimedFriendPanels.Remove(friendData.friendGO);

            var traform = friendData.friendGO.transform;
            // The destination follows the element's CurrentStyle: Inactive goes to the inactive
            // list, and anything else goes to active.
            if (friendData.friendScript.CurrentStyle == FacebookFriendStyle.Inactive)
            {
                friendData.friendScript.SetStyle(FacebookFriendStyle.Inactive);
                traform.SetParent(inactivePlayerContent.transform);
                UnityUtils.EnsureList(ref inactiveFriendPanels);
                inactiveFriendPanels.Add(friendData.friendGO);
            }
            else
            {
                friendData.friendScript.SetStyle(FacebookFriendStyle.Active);
                traform.SetParent(activePlayerContent.transform);
                UnityUtils.EnsureList(ref activeFriendPanels);
                activeFriendPanels.Add(friendData.friendGO);
            }
        }
        else
        {
            Player player = Player.GetCurrentPlayer();
            LogUtils.LogError("MoveFromClaimedToOther Cannot find FriendData [uid=" + player.UniqueId + ", friend=" +
                              friend.Target + "]");
        }
    }

    private struct FriendData
    {
        public GameObject friendGO;
        public ShardCondenserFriendElement friendScript;
    }

    private FriendData FindFriendData(Friend friend, List<GameObject> friendPanels)
    {
        // A FriendData with null fields means no match; callers test friendGO before using it.
        var result = new FriendData();
        if (friendPanels == null)
        {
            return result;
        }

        int count = friendPanels.Count;
        for (int i = 0; i < count; i++)
        {
            var panelGO = friendPanels[i];
            var panel = panelGO.GetComponent<ShardCondenserFriendElement>();
            if (friend.FacebookId == panel.Friend.FacebookId)
            {
                result.friendGO = panelGO;
                result.friendScript = panelGO.GetComponent<ShardCondenserFriendElement>();
                break;
            }
        }

        return result;
    }

    private void OnInviteFriendsClick()
	{
		// Sends the localized invite message with every other AppRequest argument left null, and
		// routes the result to AppRequestCallback.
		FB.AppRequest
		(
			LanguageContext.GetScriptLanguageEntry(ShardReactorInviteMsg),
			null,
			null,
			null,
			null,
			null,
			null,
			AppRequestCallback
		);
	}

	private void AppRequestCallback(IAppRequestResult result)
	{
		LogUtils.Log("AppRequest Callback [result=" + result + "]");

		if (!string.IsNullOrEmpty(result.Error))
		{
			LogUtils.LogError("AppRequest failed [error=" + result.Error + "]");
		    return;
		}
	}

	public override bool BlockInput()
	{
		return true;
	}

	/// <summary>
	/// The three panel lists are handed to ClearGameObjectList and rebuilt by Init on the next
	/// enable; the reset timer is stopped as well.
	/// </summary>
	private void OnDisable()
	{
        UnityUtils.ClearGameObjectList(activeFriendPanels);
        UnityUtils.ClearGameObjectList(inactiveFriendPanels);
        UnityUtils.ClearGameObjectList(claimedFriendPanels);

        if (IsInvoking("TimeUpdate"))
        {
            CancelInvoke("TimeUpdate");
        }
    }
}
}
