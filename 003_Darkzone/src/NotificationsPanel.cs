/*
 * Shows one category of the player's notifications at a time under scrollView, each card built by
 * NotificationComponentFactory. ActivateTab clears the list and spawns from the category's parsed
 * cache, or starts an async parse and fills the list in OnNotificationsParsed. Spawning sends one
 * MarkNotificationsReadTask if any notification was unread. While enabled, the panel puts cards
 * for live events of the current category on top.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's notifications, one tab a category, newest on top. Showing a tab marks its
/// notifications read; notifications that arrive while the panel is open are added on top of their
/// tab. The card prefabs are the ones the notification components build their cards from.
/// </summary>
public class NotificationsPanel : StandardPanel
{
	public GameObject basicNotificationPrefab;
	public GameObject basicIconNotificationPrefab;
	public GameObject basicButtonNotificationPrefab;
	public GameObject basicButtonAndIconNotificationPrefab;
	public GameObject inviteNotificationPrefab;
	public GameObject marchNotificationPrefab;
	public GameObject incomingMarchNotificationPrefab;
	public GameObject deliveryReceivedNotificationPrefab;
	public GameObject battleNotificationPrefab;
	public GameObject npcBattleNotificationPrefab;
	public GameObject scoutingNotificationPrefab;
	public GameObject interactHuntNotificationPrefab;
	public GameObject vipLevelupNotificationPrefab;

	public StandardTab generalTab;
	public StandardTab progressTab;
	public StandardTab hostileTab;
	public StandardTab passiveTab;
	public GameObject hostileUnreadIndicator;
	public Button closeButton;

	public Transform scrollView;

	/// <summary>
	/// Kept across closing, since OnDisable does not reset it: reopening shows the last tab unless
	/// hostile notifications are unread.
	/// </summary>
	private NotificationCategory currentCategory = NotificationCategory.General;
	private bool unreadHostileNotifications;
	private readonly List<GameObject> scrollElements = new List<GameObject>();

	public void Awake()
	{
		generalTab.GetButton().onClick.AddListener(() => ActivateTab(NotificationCategory.General));
		progressTab.GetButton().onClick.AddListener(() => ActivateTab(NotificationCategory.Progress));
		hostileTab.GetButton().onClick.AddListener(() => ActivateTab(NotificationCategory.Hostile));
		passiveTab.GetButton().onClick.AddListener(() => ActivateTab(NotificationCategory.Passive));
		closeButton.onClick.AddListener(OnCloseClick);
	}

	public void OnEnable()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			// Live notifications arrive only while enabled. With no session at enable time, none
			// are added until the panel is enabled again with one.
			session.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
		}

		// Unread hostile reports open the hostile tab.
		ActivateTab(unreadHostileNotifications ? NotificationCategory.Hostile : currentCategory);
	}

	public void OnDisable()
	{
		GameSession session = GameSession.GetCurrentSession();
		if (session != null)
		{
			session.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
		}

		UnityUtils.ClearGameObjectList(scrollElements);
	}

	/// <summary>
	/// The notifications button of the HUD.
	/// </summary>
	public void OnNotificationsButtonClick()
	{
		ActivityManager.Show(this, true);
	}

	public void OnCloseClick()
	{
		ActivityManager.Back(true);
	}

	public void SetUnreadHostileNofications(bool unread)
	{
		unreadHostileNotifications = unread;
		hostileUnreadIndicator.SetActive(unread);
	}

	/// <summary>
	/// Shows the notifications of the category, parsing them first if they have not been yet.
	/// </summary>
	public void ActivateTab(NotificationCategory category)
	{
		// Tabs and the hostile flag update before the player check, so a tab switch with no player
		// still highlights the tab and leaves an empty list.
		currentCategory = category;
		generalTab.Init(category == NotificationCategory.General);
		progressTab.Init(category == NotificationCategory.Progress);
		hostileTab.Init(category == NotificationCategory.Hostile);
		passiveTab.Init(category == NotificationCategory.Passive);
		if (category == NotificationCategory.Hostile)
		{
			SetUnreadHostileNofications(false);
		}

		UnityUtils.ClearGameObjectList(scrollElements);

		Player player = Player.GetCurrentPlayer();
		if (player == null || player.Controller == null)
		{
			return;
		}

		PlayerNotificationCategoryCache categoryCache = player.Controller.notificationCache.GetNotificationCache(category);
		if (!categoryCache.IsInitialised())
		{
			// The list stays empty until the cache raises NotificationParseEvent;
			// OnNotificationsParsed then fills it.
			categoryCache.ParseNotificationsAsync(player.GetNotifications());
			categoryCache.NotificationParseEvent += OnNotificationsParsed;
		}
		else
		{
			SpawnNotificationsUI(categoryCache);
		}
	}

	private void OnNotificationsParsed(object sender, EventArgs e)
	{
		PlayerNotificationCategoryCache cache = (PlayerNotificationCategoryCache)sender;
		// Each subscription serves one parse result and removes itself first, so even an ignored
		// result is not delivered to it again.
		cache.NotificationParseEvent -= OnNotificationsParsed;

		// A tab changed meanwhile, or a closed panel, shows nothing now.
		if (!isActiveAndEnabled || cache.GetCategory() != currentCategory)
		{
			return;
		}
		SpawnNotificationsUI(cache);
	}

	private void SpawnNotificationsUI(PlayerNotificationCategoryCache cache)
	{
		// Needed on the parse path, because live events may have spawned cards since ActivateTab
		// cleared the list.
		UnityUtils.ClearGameObjectList(scrollElements);

		List<BaseNotification> baseNotifications = cache.GetBaseNotifications();
		bool unread = false;
		// Walks the cache from last to first: with cached [a, b, c], the cards are spawned c, b,
		// a.
		for (int i = baseNotifications.Count - 1; i >= 0; --i)
		{
			BaseNotification baseNotification = baseNotifications[i];
			SpawnNotificationUI(baseNotification);
			// Reads the server's Read flag before the display flag is set, so unread reflects the
			// state the notifications arrived in.
			unread |= !baseNotification.notification.Read;
			baseNotification.NotificationDisplayRead = true;
		}

		if (unread)
		{
			// One task marks the whole category read rather than one per notification; nothing is
			// sent when all were already read.
			new MarkNotificationsReadTask(cache.GetCategory()).Execute();
		}
	}

	private void OnNotificationEvent(object sender, EventArgs e)
	{
		NetworkNotificationEvent eventArgs = e as NetworkNotificationEvent;
		// Other event args types and notifications of other categories leave the list untouched.
		if (eventArgs == null || eventArgs.BaseNotification.notification.GetCategory() != currentCategory)
		{
			return;
		}

		GameObject newEntry = SpawnNotificationUI(eventArgs.BaseNotification);
		if (newEntry != null)
		{
			newEntry.transform.SetAsFirstSibling();
		}
		// Sent for every matching event, since the new card is now on screen.
		new MarkNotificationsReadTask(currentCategory).Execute();
	}

	private GameObject SpawnNotificationUI(BaseNotification baseNotification)
	{
		GameObject go = NotificationComponentFactory.Instance().CreateNotificationUI(baseNotification, scrollView);
		if (go != null)
		{
			scrollElements.Add(go);
		}
		return go;
	}
}
