/*
 * Builds one row in the list of wonder players' titles and routes its buttons back to the owning
 * titles panel. Init records the panel and the holder's title subtype and wires the profile
 * button. It shows the remove button only when the current player holds the mothership leader
 * title. InitRemoveButton then hides that button on the leader's own row. On other rows it styles
 * the button as active, or as locked with a padlock while the title's cooldown runs. A remove
 * click goes to the panel's cooldown popup or to its removal popup, decided by the same cooldown
 * test. GetTitleSubtype lets RemoveTitlePopup find this row by title.
 */
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class ScrollElementTitledWonderPlayer : MonoBehaviour
{
	public Text playerName;
	public Text allianceTag;
	public Text titleName;
	public Text dividerLabel;
	public Text buffList;
	public Image titleIcon;

	public Image padlock;
	public Button removeTitleButton;
	public Image removeTitleButtonIcon;
	public Button profileButton;

	private WonderPlayerTitlesPanel playerTitlesPanel;
	private string titleSubtype;

	public void Init(WonderPlayerTitlesPanel playerTitlesPanel, Location mothership, Player player)
	{
		this.playerTitlesPanel = playerTitlesPanel;
		// Null when the player has no title, so such a row never matches a revoked subtype.
		titleSubtype = (player.Title != null) ? player.Title.Subtype : null;

		profileButton.onClick.AddListener(() => OnProfileButtonClick(player));

		Player currentPlayer = Player.GetCurrentPlayer();
		string realmLeaderSubType = AllianceUtils.GetMotherShipLeaderTitle();
		// Only a viewer whose own title subtype equals the mothership leader subtype may remove
		// titles.
		bool hasRemovalPower = (currentPlayer.Title != null) && currentPlayer.Title.Subtype.Equals(realmLeaderSubType);

		removeTitleButton.gameObject.SetActive(hasRemovalPower);
		// Runs after the visibility line. Its leader branch can hide the button but never shows
		// it, so the button appears only when both checks allow it.
		InitRemoveButton(player, realmLeaderSubType);

		playerName.text = Player.GetDisplayName(player.Name);
		InitAllianceTag(player);

		if (player.Title != null)
		{
			// The first stat alone sets buff or debuff: a negative modifier means debuff, and zero
			// or more counts as a buff.
			bool hasBuffs = player.Title.stats[0].Modifier < 0 ? false : true;

			titleName.text = LanguageContext.GetServerLanguageEntry(player.Title.Name);
			
			titleName.color = hasBuffs ? TextUtils.friendlyColor : TextUtils.enemyColor;
			dividerLabel.color = titleName.color;
			titleIcon.sprite = hasBuffs ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
			InitBuffs(player);
		}
	}

	private void InitRemoveButton(Player player, string realmLeaderTitle)
	{
		bool isRealmLeader = (player.Title != null) && player.Title.Subtype.Equals(realmLeaderTitle);

		if (!isRealmLeader)
		{
			// The listener is added even during cooldown, because OnRemoveTitleClick chooses which
			// popup opens.
			removeTitleButton.onClick.AddListener(() => OnRemoveTitleClick(player));
			// A holder with no title counts as removable. An active cooldown instead gives the
			// DisabledActive style, a greyed icon and a visible padlock.
			if (player.Title == null || !IsOnCooldown(player.Title))
			{
				ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, removeTitleButton);

				if (removeTitleButtonIcon != null)
				{
					removeTitleButtonIcon.color = Color.white;
				}

				padlock.gameObject.SetActive(false);
			}
			else
			{
				ButtonUtils.ChangeButtonType(ButtonType.DisabledActive, removeTitleButton);

				if (removeTitleButtonIcon != null)
				{
					removeTitleButtonIcon.color = TextUtils.inactiveColor;
				}

				padlock.gameObject.SetActive(true);
			}
		}
		else
		{
			removeTitleButton.gameObject.SetActive(false);
		}
	}

	private void InitAllianceTag(Player player)
	{
		if (player.HasAlliance())
		{
			allianceTag.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), player);
			// Shows the local AllianceTag when the network alliance is missing or has no tag. It
			// falls back to the network tag when only the local tag is empty and hides the label
			// when both are set. For example, a null network alliance and a local tag ABC give
			// "(ABC)".
			if (player.NetworkAlliance == null || string.IsNullOrEmpty(player.NetworkAlliance.Tag))
			{
				allianceTag.text = "(" + player.AllianceTag + ")";
			}
			else if (player.NetworkAlliance != null && string.IsNullOrEmpty(player.AllianceTag))
			{
				allianceTag.text = "(" + player.NetworkAlliance.Tag + ")";
			}
			else
			{
				allianceTag.gameObject.SetActive(false);
			}
		}
		else
		{
			allianceTag.gameObject.SetActive(false);
		}
	}

	private void InitBuffs(Player player)
	{
		var stats = player.Title.stats;
		// BuffUtils merges the stats before display, and each merged stat becomes one line of
		// value then name.
		stats = BuffUtils.ConcatenateStats(stats);

		string tempString = string.Empty;

		foreach (var stat in stats)
		{
			string statValue = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
			// Stats with subtype "dummy" take their name from script localization; all others use
			// server localization.
			string statName = stat.Subtype.Equals("dummy") ? LanguageContext.GetScriptLanguageEntry(stat.Name) : LanguageContext.GetServerLanguageEntry(stat.Name);

			// The first entry starts the string and later ones follow a newline, so there is no
			// leading break. With no stats the label becomes empty.
			if (string.IsNullOrEmpty(tempString))
			{
				tempString = statValue + " " + statName;
			}
			else
			{
				tempString += "\n" + statValue + " " + statName;
			}
		}

		buffList.text = tempString;
	}

	private void OnRemoveTitleClick(Player titlePlayer)
	{
		// The cooldown is checked again at click time, so a title whose lock ended after the row
		// was built opens the removal popup.
		if (IsOnCooldown(titlePlayer.Title))
		{
			playerTitlesPanel.OnCooldownTitleClick(titlePlayer.Title);
		}
		else
		{
			playerTitlesPanel.OnRemoveTitleClick(titlePlayer);
		}
	}

	private void OnProfileButtonClick(Player titlePlayer)
	{
		// Without a UI controller the click does nothing. Otherwise the controller's one compact
		// profile panel is filled with this row's player before it is shown.
		UIController controller = UIController.GetUIController();
		if (controller == null)
		{
			return;
		}

		PlayerProfileCompact panel = controller.playerProfileCompact;
		panel.Init(titlePlayer);
		BelsaNex.ClientUnity.Activity.ActivityManager.Show(panel, PanelType.REMOVE_UI_SHOW_MAINHUD);
	}

	/// <summary>
	/// On cooldown while grant time plus lock time is later than server time. For example, granted
	/// 1000, lock 600 and server 1500 give 1600 &gt; 1500, so it is still on cooldown.
	/// </summary>
	private bool IsOnCooldown(Title title)
	{
		long lockTime = WonderUtils.GetTitleLockTime();
		long expirationTime = title.GrantedTime + lockTime;
		return expirationTime > BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();
	}

	public string GetTitleSubtype()
	{
		return titleSubtype;
	}
}
