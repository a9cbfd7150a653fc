/*
 * Represents one selectable title in a list. Init stores the title template, the buff flag and the
 * holder. When the holder has a display name, it shows that name in brackets, dims the title
 * unless the holder's id equals the target id, and shows a padlock while the holder's title is
 * still inside its lock period. Without such a holder, the title takes the buff or debuff colour
 * and the padlock and name are hidden. Switching the toggle on bolds both labels and passes the
 * player, the template and the flag to the wonder title application panel.
 */
using Scripts.UI.Wonder;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientFramework.Time;

public class ScrollElementTitleBuff : MonoBehaviour
{
    public Text titleName;
    public Text playerName;
    public Toggle toggle;
    public Image padlock;
    public GameObject background;

    private TitleMold titleMold;
    private bool isBuff;
    private Player player;
    private long lockTime;

    // Use this for initialization
    void Start()
    {
        toggle.onValueChanged.AddListener(OnToggle);
        // Init uses lockTime, and lockTime holds a value only after Start has run.
        lockTime = WonderUtils.GetTitleLockTime();
    }

    public void Init(long targetUid, Player player, TitleMold titleMold, bool isBuff, bool showBackground)
    {
        this.titleMold = titleMold;
        this.isBuff = isBuff;
        this.player = player;
        background.SetActive(showBackground);

        titleName.text = LanguageContext.GetServerLanguageEntry(titleMold.name);

        if ((player != null) && !string.IsNullOrEmpty(player.GetDisplayName()))
        {
            playerName.gameObject.SetActive(true);
            playerName.text = "(" + player.GetDisplayName() + ")";
            // Only the row whose holder's UniqueId equals targetUid stays white; every other
            // holder's title is greyed.
            titleName.color = targetUid == player.UniqueId ? Color.white : TextUtils.inactiveColor;

            if ((player.Title != null))
            {
                // The title is locked while grant time plus lock time is later than server time.
                // For example, granted 500, lock 100 and server 550 give 600 > 550, so the padlock
                // shows.
                if (player.Title.GrantedTime + lockTime > TimerManager.GetServerTimeSeconds())
                {
                    padlock.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // Rows with no named holder are coloured by isBuff alone: friendly for a buff and
            // enemy for a debuff.
            titleName.color = isBuff ? TextUtils.friendlyColor : TextUtils.enemyColor;
            padlock.gameObject.SetActive(false);
            playerName.gameObject.SetActive(false);
        }
    }

    public void OnToggle(bool isOn)
    {
        UIController uiController = UIController.GetUIController();
        if (uiController == null)
        {
            // Without a UI controller the toggle changes nothing, not even the font style.
            return;
        }

        titleName.fontStyle = isOn ? FontStyle.Bold : FontStyle.Normal;
        playerName.fontStyle = isOn ? FontStyle.Bold : FontStyle.Normal;
        // Switching off only restores normal fonts; the application panel is filled only when a
        // row switches on.
        if (isOn)
        {
            GameObject applicationPanel = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.titleApplicationPanel);
            WonderTitleApplicationPanel titleApplicationPanelScript = applicationPanel.GetComponent<WonderTitleApplicationPanel>();

            titleApplicationPanelScript.UpdateTitleInfo(player, titleMold, isBuff);
        }
    }

    public TitleMold GetTitleMold()
    {
        return titleMold;
    }
}
