/*
 * Lets the current player pick one alliance member as a trade partner. Init looks the alliance up
 * in the session cache; if it is not cached yet, the panel subscribes to the container's retrieval
 * event and shows a loading swirl. Members are then fetched the same way and turned into scroll
 * rows, skipping the current player and alternating the row background. UpdateSelectedPlayer marks
 * the chosen row and enables Next, and the search bar filters rows by name. Next passes the choice
 * to the trade panel's ally header, resource header and resources panel.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;

using UnityEngine;
using UnityEngine.UI;

public class GlobalNetworkSelectAllyPanel : MonoBehaviour
{
	public GameObject allianceMemberScrollPrefab;

	public ScrollElementAllianceMemberTrade spawnableComponent;

	public GameObject loadingSwirlPanel;

	public InputField searchBar;

    public Text playerNameLabel;
    public Text sendingToLabel;
    public Text chooseAllyLabel;

    public Button nextButton;

    public Sprite activeButtonSprite;
    public Sprite inactiveButtonSprite;

	/// <summary>
	/// Null until the first selection. UpdateSelectedPlayer uses that null to switch the labels and
	/// enable Next exactly once.
	/// </summary>
	private ScrollElementAllianceMemberTrade currentSelectedPlayer;

	/// <summary>
	/// Rows created by PopulateMembers. PopulatePanel clears them before rebuilding, and
	/// SearchBarUpdated walks them to filter.
	/// </summary>
	private List<GameObject> scrollElements = new List<GameObject>();

	private void Start()
	{
        nextButton.onClick.AddListener(OnNextClick);
		searchBar.onValueChanged.AddListener(
			delegate(string theString)
			{
				SearchBarUpdated(theString);
			});
	}

	/// <summary>
	/// Next starts disabled, with only the "choose ally" prompt shown. The first
	/// UpdateSelectedPlayer call is what enables it.
	/// </summary>
	public void Init(long allianceUid)
	{
		RequestAlliance(allianceUid);
        playerNameLabel.enabled = false;
        sendingToLabel.enabled = false;
        chooseAllyLabel.enabled = true;
        ToggleNextButtonActivation(false);
	}

	/// <summary>
	/// Besides toggling the Button component, swaps the sprite and the child text colour so the
	/// disabled state can be seen.
	/// </summary>
	private void ToggleNextButtonActivation(bool activating)
	{
        nextButton.enabled = activating;
        nextButton.gameObject.GetComponent<Image>().sprite = activating ? activeButtonSprite : inactiveButtonSprite;
        nextButton.gameObject.GetComponentInChildren<Text>().color = activating ? Color.white : TextUtils.inactiveColor;
    }

    private void RequestAlliance(long allianceUid)
	{
		AllianceContainer container = GetAllianceContainer(allianceUid);

		Alliance alliance = container.LookupAlliance();

		if (alliance == null)
		{
			// Removing before adding keeps one subscription if Init runs again before the alliance
			// arrives.
			container.AllianceRetrieved -= this.OnAllianceReceived;
			container.AllianceRetrieved += this.OnAllianceReceived;
			// False shows the loading swirl while the alliance is fetched.
			ToggleAllianceDetails(false);
		}
		else
		{
			PopulatePanel(alliance);
		}
	}

	public void PopulatePanel(Alliance alliance)
	{
		UnityUtils.ClearGameObjectList(scrollElements);
		RequestAllianceMembers(alliance);
	}

	private AllianceContainer GetAllianceContainer(long allianceUid)
	{
		GameSession gameSession = GameSession.GetCurrentSession();
		if (gameSession == null)
		{
			return null;
		}

		return gameSession.GetAllianceSystemCache().GetContainer(allianceUid);
	}
	
	public void UpdateSelectedPlayer(ScrollElementAllianceMemberTrade scrollElement)
	{
        if (currentSelectedPlayer != null)
        {
            // The previous row is reset using the radioOff sprite of the newly clicked element.
            currentSelectedPlayer.radioButton.sprite = scrollElement.radioOff;
            currentSelectedPlayer.playerName.fontStyle = FontStyle.Normal;
        }
        else
        {
            playerNameLabel.enabled = true;
            sendingToLabel.enabled = true;
            chooseAllyLabel.enabled = false;
            ToggleNextButtonActivation(true);
        }

        scrollElement.radioButton.sprite = scrollElement.radioOn;
        scrollElement.playerName.fontStyle = FontStyle.Bold;
        currentSelectedPlayer = scrollElement;
        playerNameLabel.text = currentSelectedPlayer.playerName.text;
    }

	private void OnAllianceReceived(object sender, EventArgs e)
	{
		Alliance alliance = sender as Alliance;

		if (alliance == null)
		{
			LogUtils.LogError("Received no alliance.");
			return;
		}

		PopulatePanel(alliance);
	}

	/// <summary>
	/// True hides the loading swirl and false shows it; no other details are toggled here.
	/// </summary>
	public void ToggleAllianceDetails(bool enable)
	{
		loadingSwirlPanel.SetActive(!enable);
	}

	#region Roster

	private void RequestAllianceMembers(Alliance alliance)
	{
		AllianceContainer container = GetAllianceContainer(alliance.GetUniqueIdObject().GetUniqueId());

		List<Player> members = container.LookupMembers();

		if (members == null)
		{
			// Same remove-then-add pattern, so repeated requests never stack handlers.
			container.MembersRetrieved -= this.OnAllianceMembersReceived;
			container.MembersRetrieved += this.OnAllianceMembersReceived;
			ToggleAllianceDetails(false);
		}
		else
		{
			ToggleAllianceDetails(true);
			PopulateMembers(members);
		}
	}

	private void OnAllianceMembersReceived(object sender, EventArgs e)
	{
		// Members that arrive while the panel is inactive are dropped, and no rows are built.
		if (!gameObject.activeSelf)
		{
			return;
		}

		// The event's sender carries the member list; if it is not a list, PopulateMembers returns
		// on null.
		List<Player> members = sender as List<Player>;

		ToggleAllianceDetails(true);
		PopulateMembers(members);
	}

	private void PopulateMembers(List<Player> players)
	{
		if (players == null)
		{
			return;
		}

		// The first row built has no background and each later row flips it. For players [A, self,
		// B, C], A gets off, B gets on and C gets off, because skipping self does not flip the
		// stripe.
		Boolean background = false;

		for (int i = 0; i < players.Count; ++i)
		{
			if (players[i].UniqueId == Player.GetCurrentPlayer().UniqueId)
            {
                continue;
            }

			// Rows are parented under allianceMemberScrollPrefab's transform, which serves as the
			// list container.
			GameObject go = UnityUtils.InstantiateFromPrefab(spawnableComponent.gameObject, this.allianceMemberScrollPrefab.transform);
			ScrollElementAllianceMemberTrade scrollElement = go.GetComponent<ScrollElementAllianceMemberTrade>();

            scrollElements.Add(go);
			scrollElement.SetPlayer(players[i]);
			scrollElement.background.enabled = background;

			background = !background;
		}
	}

	void SearchBarUpdated(String theString)
	{
		Boolean background = false;
		// Matching is a case-insensitive substring test, so an empty search shows every row.
		// Stripes are recounted over the visible rows only, so filtering keeps them alternating.
		foreach (GameObject go in scrollElements)
		{
			ScrollElementAllianceMemberTrade scrollElement = go.GetComponent<ScrollElementAllianceMemberTrade>();
			
			String scrollName = scrollElement.playerName.text;
			if (scrollName.ToLower().Contains(theString.ToLower()))
			{
				go.SetActive(true);
				scrollElement.background.enabled = background;
				background = !background;
			}
			else
			{
				go.SetActive(false);
			}
		}
	}

    private void OnNextClick()
    {
        UIController uiController = UIController.GetUIController();

        // Relies on currentSelectedPlayer being set; Next is enabled only after a selection.
        uiController.mainHudPanel.tradePanel.allyHeader.Activate(currentSelectedPlayer.playerName.text);
        uiController.mainHudPanel.tradePanel.resourceHeader.Highlight();
        uiController.mainHudPanel.tradePanel.selectResourcesPanel.SetTradingPartner(currentSelectedPlayer);
    }
	#endregion
}
