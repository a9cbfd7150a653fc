/*
 * Sets up the dialog for starting an alliance rally against a map target and sends the create
 * request. Init must run with the destination and target name before the create button is used. It
 * fills the header, travel time, troop limit, rally count and button states from the current
 * player. CreateRallyOnClick checks the player's standing, then runs a CreateRallyTask, and
 * createTask marks that a request is in flight until a response handler, a failed Execute or
 * OnDisable clears it. On success the panel closes and a yes/no box offers to open the march panel
 * so the player can add troops.
 */
using BelsaNex.ClientFramework.Net.Command;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Utils;

using System;

public class CreateRallyPanel : WindowPanel
{
	[Translate("Rally Troop Limit: <b><color=#9ad5feff>{0}</color></b>")]
	public const string rallyTroopString = "rally_troop_limit_text";

	[Translate("Active Rallies: <b><color=#9ad5feff>{0}/{1}</color></b>")]
	public const string allianceRalliesString = "alliance_rallies_text";

	[Translate("Create Rally")]
	public const string create_rally = "create_rally_text";

	[Translate("You must be an Officer, Co-Leader or Leader to create Alliance Rallies.")]
	public const string rally_permissions_error = "rally_permissions_error";

	[Translate("There is already a Rally briefing active in your Situation Room.")]
	public const string rally_already_active_error = "rally_already_active_error";

	[Translate("Your Alliance has already reached it's active rally limit of {0}")]
	public const string rally_limit_error = "rally_limit_error";

	[Translate("You have successfully created a Rally. Would you like to add troops to the rally?")]
	public const string rally_add_troops_message = "rally_add_troops_message";

	[Translate("Starting Deployment Time: {0}")]
	public static readonly string rallyStartingDeploymentTime = "rally_start_time_text";

	public Text deploymentTime;         // Deployment time text
	public Text rallyTroopLimit;
	public Text allianceRallyLimit;
	public Text creationCost;

	public Image deploySpinner;         // Deploy spinner

	public MarchConfirmHeaderPanel headerPanel;
	public Button[] radioButtons;
	/// <summary>
	/// Index into radioButtons of the chosen briefing length. CreateRallyOnClick casts it straight
	/// to BriefingDuration, so the buttons must be in the enum's numeric order.
	/// </summary>
	private int activeRadioButton = 0;
	public Text OneHourLabel;
	public Text FourHoursLabel;
	public Text EightHoursLabel;
	public Sprite inactiveRadioSprite;
	public Sprite activeRadioSprite;

	public Button createButton;
	public Text createCostText;

	/// <summary>
	/// Both are stored by Init and read only when the create request is built.
	/// </summary>
	private RealmVector destination;
	private string targetName;

	/// <summary>
	/// Non-null while a create request is pending. It blocks repeat clicks, and the response
	/// handlers check it before doing anything.
	/// </summary>
	private CreateRallyTask createTask;

	protected void Start()
	{
		for (int i = 0; i < radioButtons.Length; i++)
		{
			// Copies the loop variable so that each listener keeps its own index. A C# for-loop
			// variable is shared across iterations, so capturing i would leave every button
			// holding radioButtons.Length.
			int buttonIndex = i;
			radioButtons[i].onClick.AddListener(() => { SetActiveRadioButton(buttonIndex); });
		}
		// Set once here, not in Init, because the start cost does not depend on the target.
		createCostText.text = RallyUtils.GetRallyStartCost().ToString();
	}

	protected void OnDisable()
	{
		// Clearing the task makes any response that arrives later stop at the null checks in
		// OnRequestFailed and OnRequestReceived.
		createTask = null;
	}

	public void Init(RealmVector destination, string targetName)
	{
		this.destination = destination;
		this.targetName = targetName;

		Player player = Player.GetCurrentPlayer();
		if (player == null)
		{
			// With no current player, the header, limits and buttons keep whatever they showed
			// before.
			return;
		}

		City home = player.GetHome();

		// This march is used here only to fill the header and to measure the stage duration shown
		// below.
		March tempMarch = March.Create(home, player, destination.x, destination.y, MarchIntent.Rally);
		tempMarch.DestinationName = targetName;
		headerPanel.Populate(tempMarch);

		// deployment time text
		string time = LanguageContext.GetScriptLanguageEntry(rallyStartingDeploymentTime);
		// A missing localization entry leaves the line empty instead of passing null to
		// string.Format.
		deploymentTime.text = time != null 
			? string.Format(time, "<b><color=#9ad5feff>" + TimeUtils.GetTimeDurationText(tempMarch.GetStageTimeDuration()) + "</color></b>") 
			: string.Empty;

		SetTroopLimit();
		SetRallyLimit(player);

		// The cost turns to the problem colour when the player cannot pay it. CanCreateRally makes
		// the same affordability check for the buttons.
		creationCost.color = RallyUtils.CanAffordRallyCost() ? Color.white : TextUtils.problemColor;

		SetupButtons();
	}

	private void SetTroopLimit()
	{
		// Takes the rally_capacity stat from the highest-level Situation Room and truncates it to
		// int before large-number formatting.
		Structure structure = Player.GetCurrentHome().GetHighestLevelStructureByBuildingType(StructureType.SituationRoom);
		MeltaTro.Data.Stat rallyCapacityStat = structure.GetStat("rally_capacity");
		int rallyCapacityTotal = (int)rallyCapacityStat.Value;

		rallyTroopLimit.text = string.Format(LanguageContext.GetScriptLanguageEntry(rallyTroopString), CostUtils.LargeValueFormat(rallyCapacityTotal));
	}

	private void SetRallyLimit(Player player)
	{
		// -1 marks an unknown count when the player has no NetworkAlliance. The label then shows
		// the "unknown_text" entry over a maximum of 0.
		int currentRallies = -1;
		int maxRallies = 0;

		if (player.NetworkAlliance != null)
		{
			BelsaNex.ClientUnity.Data.StatMold mold = MoldManager.Get().GetMold<BelsaNex.ClientUnity.Data.StatMold>("alliance_rally_limit");
			// The alliance maximum comes from the "alliance_rally_limit" stat mold, and the
			// current count comes from the player's rally cache.
			maxRallies = (int)mold.value;
			AllianceRallyCache cache = player.Controller.GetRallyCache();
			currentRallies = cache.Count();
		}

		string limit = currentRallies == -1
			? LanguageContext.GetScriptLanguageEntry("unknown_text")
			: currentRallies.ToString();

		allianceRallyLimit.text = string.Format(LanguageContext.GetScriptLanguageEntry(allianceRalliesString), limit, maxRallies);
	}

	private void SetupButtons()
	{
		HandleCreateButton();

		// The spinner is hidden because no request is pending right after Init. The duration
		// buttons are enabled only when a rally can be created.
		deploySpinner.gameObject.SetActive(false);

		HandleRadioButtons(CanCreateRally());
	}

	public void CreateRallyOnClick()
	{
		// A request is already in flight, so a second click does nothing.
		if (createTask != null)
		{
			return;
		}

		Player player = Player.GetCurrentPlayer();
		Structure situationRoom = player.GetHome().GetStructureByBuildingType(StructureType.SituationRoom);

		// These checks run in order: permission, then the alliance rally count against its limit,
		// then a rally already in progress. Each failure shows its own error box and stops without
		// sending a request.
		if (!RallyUtils.HasAlliancePermission())
		{
			MeltaTro.UI.NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry(create_rally),
				LanguageContext.GetScriptLanguageEntry(rally_permissions_error),
				MeltaTro.UI.NotificationStyle.Error,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
				MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);

			return;
		}

		int currentRalliesCount = RallyUtils.GetRallyCountCached();
		int maxRallies = RallyUtils.GetRallyLimit(player);

		// The check uses >= so that reaching the limit exactly also blocks the request. For
		// example, 3 cached rallies against a limit of 3 is refused.
		if (currentRalliesCount >= maxRallies)
		{
			MeltaTro.UI.NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry(create_rally),
				StringUtils.SafeFormat(LanguageContext.GetScriptLanguageEntry(rally_limit_error), maxRallies),
				MeltaTro.UI.NotificationStyle.Error,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
				MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);

			return;
		}

		if (player.HasRallyInProgress())
		{
			MeltaTro.UI.NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry(create_rally),
				LanguageContext.GetScriptLanguageEntry(rally_already_active_error),
				MeltaTro.UI.NotificationStyle.Error,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
				MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);

			return;
		}

		BriefingDuration selectedDuration = (BriefingDuration)activeRadioButton;
		createTask = new CreateRallyTask(situationRoom, destination.x, destination.y, targetName, selectedDuration);
		// The handlers are attached only when Execute returns true. While the response is awaited,
		// the button, spinner and duration choice are locked.
		if (createTask.Execute())
		{
			createTask.RequestFailedEvent += OnRequestFailed;
			createTask.RequestReceivedEvent += OnRequestReceived;

			ButtonUtils.ChangeButtonType(ButtonType.Disabled, createButton);
			deploySpinner.gameObject.SetActive(true);

			HandleRadioButtons(false);
		}
		else
		{
			// If Execute fails, nothing is pending, so the task is dropped and the panel stays
			// usable.
			createTask = null;
		}
	}

	private void OnRequestFailed(object sender, System.EventArgs e)
	{
		if (createTask == null)
		{
			return;
		}

		NetCommandRequest request = sender as NetCommandRequest;

		// not a real error
		if (request.Error == BelsaNex.ClientFramework.Net.Common.Error.RateLimited)
		{
			return;
		}

		// Detaches both handlers before dropping the task, so this task cannot call back into the
		// panel again.
		createTask.RequestFailedEvent -= OnRequestFailed;
		createTask.RequestReceivedEvent -= OnRequestReceived;
		createTask = null;

		HandleCreateButton();
		deploySpinner.gameObject.SetActive(false);

		// The controls are enabled again from CanCreateRally, and the error box appears only if
		// ErrorDescriptions has text for this error code.
		HandleRadioButtons(CanCreateRally());

		string errorDescription = ErrorDescriptions.Instance.Get(request.Error);
		if (errorDescription != null)
		{
			MeltaTro.UI.NotificationBox.Show(
				LanguageContext.GetScriptLanguageEntry(create_rally),
				errorDescription,
				MeltaTro.UI.NotificationStyle.Error,
				BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
				MeltaTro.UI.NotificationButtonStyle.DefaultButtonOk);
		}
	}

	private void OnRequestReceived(object sender, System.EventArgs e)
	{
		if (createTask == null)
		{
			return;
		}

		createTask.RequestFailedEvent -= OnRequestFailed;
		createTask.RequestReceivedEvent -= OnRequestReceived;
		createTask = null;

		deploySpinner.gameObject.SetActive(false);

		// The panel closes first, so the follow-up question appears on its own.
		ActivityManager.Close(false);

		MeltaTro.UI.NotificationBox notificationBox = MeltaTro.UI.NotificationBox.Show(
			LanguageContext.GetScriptLanguageEntry(create_rally),
			string.Format(LanguageContext.GetScriptLanguageEntry(rally_add_troops_message)),
			MeltaTro.UI.NotificationStyle.Success,
			BelsaNex.ClientUnity.UI.NotificationBoxDisplayType.Normal,
			MeltaTro.UI.NotificationButtonStyle.DefaultButtonYes, MeltaTro.UI.NotificationButtonStyle.DefaultButtonNo);

		// OnResultEvent removes this subscription once the player answers.
		notificationBox.ResultEvent += OnResultEvent;
	}
	
	private void OnResultEvent(AbstractNotificationBox messageBox, NotificationBoxResult result)
	{
		if (messageBox != null)
		{
			messageBox.ResultEvent -= OnResultEvent;
		}
		
		if (result == NotificationBoxResult.Yes)
		{
			// open add Troops
			Player currentPlayer = Player.GetCurrentPlayer();
			City currentHome = currentPlayer.GetHome();
			// Builds a local Rally for the player's own Situation Room, with the last argument
			// null. It is used only to open the join screen, starting from the home city's
			// coordinates.
			Rally rally = new Rally(currentPlayer.Name, currentPlayer.realmUID.GetUniqueId(), currentHome.GetStructureByBuildingType(StructureType.SituationRoom), null);

			UIController uiController = UIController.GetUIController();
			if (uiController != null)
			{
				MarchStartPanel marchStartPanel = uiController.marchUI.marchStartPanel;
				marchStartPanel.Init(MarchIntent.JoinRally, new MeltaTro.Data.RealmVector(currentHome.X, currentHome.Y), rally);

				ActivityManager.Show(marchStartPanel, false);
			}
		}
	}

	private void HandleCreateButton()
	{
		// The create button is Tertiary only when CanCreateRally passes, and Disabled otherwise.
		ButtonType buttonType = CanCreateRally() ? ButtonType.Tertiary : ButtonType.Disabled;
		ButtonUtils.ChangeButtonType(buttonType, createButton);
	}

	private bool CanCreateRally()
	{
		// Returns true only if all three checks pass: no rally in progress, the alliance "rally"
		// permission, and enough to pay the start cost.
		Player player = Player.GetCurrentPlayer();

		if (player.HasRallyInProgress())
		{
			return false;
		}

		if (!Alliance.CheckPermission(player, "rally"))
		{
			return false;
		}

		if (!RallyUtils.CanAffordRallyCost())
		{
			return false;
		}

		return true;
	}

	private void SetActiveRadioButton(int newActiveRadioButton)
	{
		// The old selection is drawn inactive before the new one is drawn active, so choosing the
		// current button again leaves it active.
		radioButtons[activeRadioButton].gameObject.GetComponent<Image>().sprite = inactiveRadioSprite;
		radioButtons[newActiveRadioButton].gameObject.GetComponent<Image>().sprite = activeRadioSprite;
		activeRadioButton = newActiveRadioButton;
	}

	private void HandleRadioButtons(bool enabled)
	{
		for (int i = 0; i < radioButtons.Length; i++)
		{
			radioButtons[i].interactable = enabled;
			radioButtons[i].image.color = enabled ? Color.white : TextUtils.inactiveColor;
		}

		OneHourLabel.color = enabled ? Color.white : TextUtils.inactiveColor;
		FourHoursLabel.color = enabled ? Color.white : TextUtils.inactiveColor;
		EightHoursLabel.color = enabled ? Color.white : TextUtils.inactiveColor;

		// The three label fields take the first three entries of the durations array, so the array
		// needs at least three values. If it is null, the label text is left unchanged.
		int[] times = RallyUtils.GetRallyDurations();
		if (times != null)
		{
			OneHourLabel.text = GetDisplayTimeHoursText(times[0]);
			FourHoursLabel.text = GetDisplayTimeHoursText(times[1]);
			EightHoursLabel.text = GetDisplayTimeHoursText(times[2]);
		}
	}

	private string GetDisplayTimeHoursText(int seconds)
	{
		string hourLocaleString = LanguageContext.GetScriptLanguageEntry("hour");
		// Uses integer division, so 14400 seconds shows as 4 and 5400 seconds shows as 1. The
		// "hour" entry is used for every count.
		return (seconds / 3600) + " " + hourLocaleString;
	}

	public void OnButtonCloseClick()
	{
		ActivityManager.Close(true);
	}

	public override bool BlockInput()
	{
		return true;
	}
}
