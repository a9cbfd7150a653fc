/*
 * Confirms and sends the removal of another player's title. Init fills in the title name, colours
 * it by the sign of its first stat modifier, and puts the player's name into the localized
 * question. The remove button runs an alliance revoke-title task against the mothership. When
 * Execute succeeds, the button is disabled, a spinner shows and the subtype is recorded. The
 * task's received event later destroys the matching row in the scroll view, restores the button
 * and hides the popup.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RemoveTitlePopup : MonoBehaviour
{
    public Text titleName;
    public Text infoText;
    public Button cancelButton;
    public Button removeButton;
    public GameObject removeButtonSpinner;
    public Transform scrollview;

    private Player targetPlayer;
    private string targetTitleSubtype;

    [Translate("Are you sure you want to remove this title and buff from <b>{0}</b>?")]
    public const string info = "remove_title_popup_info";

    // Use this for initialization
    void Start()
    {
        cancelButton.onClick.AddListener(OnCloseClick);
        removeButton.onClick.AddListener(OnRemoveClick);
    }

    public void Init(Player player)
    {
        this.targetPlayer = player;
        // Cleared so that a subtype recorded for an earlier player is not used to match rows.
        targetTitleSubtype = null;
        titleName.text = LanguageContext.GetServerLanguageEntry(player.Title.Name);

        var stats = player.Title.stats;
        if ((stats != null) && (stats.Count > 0))
        {
            // A negative first modifier marks a debuff and takes the enemy colour; zero or
            // positive takes the friendly colour.
            titleName.color = stats[0].Modifier < 0 ? TextUtils.enemyColor : TextUtils.friendlyColor;
        }

        string message = LanguageContext.GetScriptLanguageEntry(info);
        infoText.text = string.Format(message, player.GetDisplayName());
    }
    
    private void OnRemoveClick()
    {
        Location mothership = WorldMapSecurableController.Get().GetMothership();
        var taskRevokeTitle = new AllianceRevokeTitleTask(mothership, targetPlayer, targetPlayer.Title.Subtype);
        // If Execute returns false, nothing changes and the button stays usable.
        if (taskRevokeTitle.Execute())
        {
            // Wait for callback
            taskRevokeTitle.RequestReceivedEvent += OnSuccessRecieved;

            ButtonUtils.ChangeButtonType(ButtonType.Disabled, removeButton);
            removeButtonSpinner.SetActive(true);
            // RemoveTitleComponent matches scroll rows against this subtype.
            targetTitleSubtype = targetPlayer.Title.Subtype;
        }
    }

    private void OnSuccessRecieved(object sender, System.EventArgs e)
    {
        RemoveTitleComponent();

        removeButtonSpinner.SetActive(false);
        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, removeButton);
        OnCloseClick();
    }

    /// <summary>
    /// Searches the scroll view's direct children for title rows and skips children without that
    /// component.
    /// </summary>
    private void RemoveTitleComponent()
    {
        foreach (Transform child in scrollview)
        {
            GameObject childObject = child.gameObject;
            ScrollElementTitledWonderPlayer titleRow = childObject.GetComponent<ScrollElementTitledWonderPlayer>();
            if (titleRow == null)
            {
                continue;
            }

            // Rows with a null or empty subtype never match, and the loop breaks after the first
            // match, so at most one row is destroyed.
            if (!string.IsNullOrEmpty(titleRow.GetTitleSubtype()) && titleRow.GetTitleSubtype().Equals(targetTitleSubtype))
            {
                Destroy(childObject);
                break;
            }
        }
    }

    public void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
