/*
 * Header showing the leading alliance in a mothership contest: its tag, name, dropship count,
 * points, and an arrow comparing its dropships with all other contesters. EmptyInit shows a
 * localized no-leader placeholder and hides the button, arrow and icon, while Init fills these
 * fields and shows them again. A click opens the read-only information panel for the player's own
 * alliance and the join panel otherwise, using the allianceUid set by Init.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;

public class WonderLeadContenderComponent : MonoBehaviour
{
    public Text allianceTag;
    public Text allianceName;
    public Text dropshipQuantity;
    public Image dropshipIcon;
    public Text pointsValue;
    public Image statusArrow;
    public Button allianceButton;

	/// <summary>
	/// The constant is the localization key looked up in EmptyInit; the attribute supplies its
	/// default text.
	/// </summary>
	[BelsaNex.ClientUnity.Localization.Translate.Translate("No Leading Alliance", false)]
	public const string noLeadingAlliance = "no_leading_alliance";

    /// <summary>
    /// Set only by Init; EmptyInit keeps the old value but hides the button that reads it.
    /// </summary>
    private long allianceUid;

    private void Start()
    {
        allianceButton.onClick.AddListener(AllianceOnClick);
    }

    public void Init(AllianceControl leadAlliance, int friendlyDropships, int enemyDropships)
    {
        Player player = Player.GetCurrentPlayer();
        // Without a current player nothing is changed, so the header keeps whatever an earlier
        // EmptyInit or Init left.
        if (player == null)
        {
            return;
        }

        // Shows the button again after EmptyInit hid it.
        allianceButton.gameObject.SetActive(true);

        allianceUid = leadAlliance.Alliance;
        allianceTag.text = "(" + leadAlliance.networkAllianceTag + ")";
        allianceTag.color = AllianceUtils.AllianceColor(player, leadAlliance.networkAllianceTag);
        allianceName.text = leadAlliance.networkAllianceName;
        // Resets the inactive color that EmptyInit applies.
        allianceName.color = Color.white;
        dropshipQuantity.text = friendlyDropships.ToString();
        pointsValue.text = CostUtils.LargeValueFormat(leadAlliance.Points);
        dropshipIcon.enabled = true;
        // The arrow is green and unrotated when the leader has more dropships than all others
        // combined, red-orange and rotated 180 degrees when it has fewer, and hidden on a tie.
        // Example: 5 against 2 gives green.
        if (friendlyDropships > enemyDropships)
        {
            statusArrow.enabled = true;
            statusArrow.color = TextUtils.greenColor;
            statusArrow.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else if (friendlyDropships < enemyDropships)
        {
            statusArrow.enabled = true;
            statusArrow.color = TextUtils.redOrangeColor;
            statusArrow.GetComponent<RectTransform>().eulerAngles = new Vector3(0f, 0f, 180f);
        }
        else
        {
            statusArrow.enabled = false;
        }
    }

    public void EmptyInit()
    {
        allianceTag.text = string.Empty;
        allianceName.text = LanguageContext.GetScriptLanguageEntry(noLeadingAlliance);
        allianceName.color = TextUtils.inactiveColor;
        dropshipQuantity.text = string.Empty;
        pointsValue.text = string.Empty;
        statusArrow.enabled = false;
        dropshipIcon.enabled = false;
        // Hiding the button keeps AllianceOnClick from running with a stale allianceUid.
        allianceButton.gameObject.SetActive(false);
    }

    private void AllianceOnClick()
    {
        if (IsPlayersAlliance())
        {
            AllianceInformationPanel readOnlyAlliancePanel = UIController.GetUIController().mainHudPanel.allianceInformationPanel;
            readOnlyAlliancePanel.SetAlliance(allianceUid);
            ActivityManager.Show(readOnlyAlliancePanel);
        }
        else
        {
            AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
            allianceJoinPanel.SetAlliance(allianceUid);
            ActivityManager.Show(allianceJoinPanel);
        }
    }

    private bool IsPlayersAlliance()
    {
        Player player = Player.GetCurrentPlayer();
        // HasAlliance is checked first, so allianceUID is only read for a player in an alliance.
        if (player.HasAlliance() && player.allianceUID.GetUniqueId() == allianceUid)
        {
            return true;
        }

        return false;
    }

}
