/*
 * Lets the viewer choose a title for a target player, using two toggle lists built from title
 * molds: buffs and debuffs. Start creates one element per mold, except the mothership leader
 * title, and sorts it by the sign of the mold's first stat modifier. Init stores the target
 * player, shows the buff tab and requests the realm's titles. When the titles arrive, every
 * element is initialised again with the player who holds its title, if any, and the selected
 * element is fired again. UpdateTitleInfo fills in the title name, stats and medal, and then
 * UpdateInfoPanel shows exactly one of the assign, cooldown or remove sub-panels.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Utils;
using Scripts.UI.Wonder;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WonderTitleApplicationPanel : WindowPanel
{
    public StandardTab buffTab;
    public StandardTab debuffTab;

    public ToggleGroup buffToggles;
    public ToggleGroup debuffToggles;

    public GameObject scrollingElement;

    /// <summary>
    /// Elements are kept in mold order, and the first element of each list is the one
    /// InitialiseToggles turns on.
    /// </summary>
    private List<GameObject> scrollBuffElements = new List<GameObject> ();
    private List<GameObject> scrollDebuffElements = new List<GameObject> ();
    public Transform scrollviewBuffTransform;
    public Transform scrollviewDebuffTransform;

    public Image medalIcon;
    public Image medalGlow;
    public Text titleName;
    public Text statsLabel;
    public GameObject titleDetailsSpinner;

    public WonderTitleCooldownPanel cooldownPanel;
    public WonderTitleRemovePanel removePanel;
    public WonderTitleAssignPanel assignPanel;
    public GameObject playerDetailsSpinner;

    private List<TitleMold> titleMoldsList;
    /// <summary>
    /// Keeps the tab the user is on, so the titles callback can show it again after the elements
    /// change.
    /// </summary>
    private PanelState panelState;
    private Player targetPlayer;

    //Setup the panel
    void Start ()
    {
        buffTab.GetButton ().onClick.AddListener (() => {
            ToggleTab (PanelState.Buffs);
        });
        debuffTab.GetButton ().onClick.AddListener (() => {
            ToggleTab (PanelState.Debuffs);
        });

        // The elements are created only once, here. Later Init calls only initialise these same
        // objects again. AddElement reads targetPlayer.UniqueId, so the target player must be set
        // before Start runs.
        SetupBuffPanels ();
    }

    public void Init (Player targetPlayer)
    {
        this.targetPlayer = targetPlayer;
        this.panelState = PanelState.Buffs;

        playerDetailsSpinner.SetActive (true);
        titleDetailsSpinner.SetActive (true);

        // Calling ToggleTab now runs the selected element's OnToggle before the holders are known.
        // OnTitlesRecieved calls it again once the elements have been updated.
        ToggleTab (panelState);

        // Titles are requested for the realm the target player belongs to.
        RealmRetrieveTitlesTask task = new RealmRetrieveTitlesTask (targetPlayer.realmUID.GetUniqueId ());
        if (task.Execute ()) {
            task.TitlesReceivedEvent += OnTitlesRecieved;
        }

    }

    private void OnTitlesRecieved (object sender, EventArgs e)
    {

        RealmTitlesEvent titlesEvent = e as RealmTitlesEvent;
        List<Player> titlePlayerList = titlesEvent.players;

        UpdateBuffPanel (titlePlayerList);

        // Running the current tab again makes the selected element refresh the details with the
        // new holder data.
        ToggleTab (panelState);
    }

    private void InitialiseToggles ()
    {
        // Both lists get their first toggle turned on, so each tab already has a selection when
        // the user switches to it.
        if (scrollDebuffElements != null && scrollDebuffElements.Count > 0) {
            scrollDebuffElements [0].GetComponent<ScrollElementTitleBuff> ().toggle.isOn = true;
        }

        if (scrollBuffElements != null && scrollBuffElements.Count > 0) {
            scrollBuffElements [0].GetComponent<ScrollElementTitleBuff> ().toggle.isOn = true;
        }
    }

    //Update Title Icons with assigned titles
    private void UpdateBuffPanel (List<Player> titlePlayers)
    {
        UpdateBuffList (titlePlayers);
        UpdateDebuffList (titlePlayers);
    }

    private void UpdateBuffList (List<Player> titlePlayers)
    {
        UpdateScrollElements (titlePlayers, scrollBuffElements);
    }

    private void UpdateDebuffList (List<Player> titlePlayers)
    {
        UpdateScrollElements (titlePlayers, scrollDebuffElements);
    }

    private void UpdateScrollElements (List<Player> titlePlayers, List<GameObject> elements)
    {
        // This flag alternates along the list, e.g. elements 0, 1 and 2 get false, true and false.
        bool hideTitleHolder = false;
        foreach (GameObject element in elements) {
            ScrollElementTitleBuff title = element.GetComponent<ScrollElementTitleBuff> ();
            TitleMold titleMold = title.GetTitleMold ();
            // The holder is the first player whose title subtype matches this mold. With no match,
            // the element gets null as its holder.
            int index = titlePlayers.FindIndex ((p) =>
                p.Title != null && p.Title.Subtype.Equals (titleMold.subtype)
            );

            if (index >= 0) {
                // The buff flag is worked out again from the sign, so a modifier of 0 counts as a
                // buff, the same as in SetupBuffPanels.
                title.Init (targetPlayer.UniqueId, titlePlayers [index], titleMold, titleMold.stats [0].modifier >= 0, hideTitleHolder);
            } else {
                title.Init (targetPlayer.UniqueId, null, titleMold, titleMold.stats [0].modifier >= 0, hideTitleHolder);
            }

            hideTitleHolder = !hideTitleHolder;
        }
    }

    //Setup title for buff icons
    private void SetupBuffPanels ()
    {
        titleMoldsList = MoldManager.Get ().GetMolds<TitleMold> ();
        String mothershipLeaderTitle = AllianceUtils.GetMotherShipLeaderTitle ();
        foreach (TitleMold titleMold in titleMoldsList) {
            //skip the top mold
            if (titleMold.subtype.Equals (mothershipLeaderTitle)) {
                continue;
            }
            // Only the first stat decides the list, e.g. a mold whose first modifier is -0.05 goes
            // into the debuff list even if later stats are positive.
            AddElement (titleMold, titleMold.stats [0].modifier >= 0);
        }
        InitialiseToggles ();

    }

    private void AddElement (TitleMold titleMold, bool isBuff)
    {
        if (isBuff) {
            AddElement (titleMold, isBuff, scrollviewBuffTransform, scrollBuffElements, buffToggles);
        } else {
            AddElement (titleMold, isBuff, scrollviewDebuffTransform, scrollDebuffElements, debuffToggles);
        }

    }

    private void AddElement (TitleMold titleMold, bool isBuff, Transform transform, List<GameObject> elements, ToggleGroup toggles)
    {
        GameObject element = UnityUtils.InstantiateFromPrefab (scrollingElement, transform);
        ScrollElementTitleBuff title = element.GetComponent<ScrollElementTitleBuff> ();

        elements.Add (element);
        // The element starts with no holder; UpdateScrollElements adds the holders after the
        // titles response.
        title.Init (targetPlayer.UniqueId, null, titleMold, isBuff, false);
        // Each list has its own ToggleGroup, so the buff and debuff selections do not affect each
        // other.
        title.toggle.group = toggles;
    }

    private void ToggleTab (PanelState state)
    {
        panelState = state;

        buffTab.Init (state == PanelState.Buffs);
        debuffTab.Init (state == PanelState.Debuffs);

        //This will toggle which is enabled to enable the player to swap between buff and debuff lists
        switch (state) {
            case PanelState.Buffs:
                scrollviewBuffTransform.gameObject.SetActive (true);
                scrollviewDebuffTransform.gameObject.SetActive (false);
                ToggleElements (scrollBuffElements);

                break;
            case PanelState.Debuffs:
                scrollviewBuffTransform.gameObject.SetActive (false);
                scrollviewDebuffTransform.gameObject.SetActive (true);

                ToggleElements (scrollDebuffElements);

                break;
        }
    }

    private void ToggleElements (List<GameObject> elements)
    {
        // Only the first element whose toggle is on is fired again, and then the loop stops; if
        // none is on, nothing is refreshed.
        foreach (GameObject element in elements) {
            ScrollElementTitleBuff title = element.GetComponent<ScrollElementTitleBuff> ();
            if (title.toggle.isOn) {
                title.OnToggle (true);
                break;
            }
        }
    }

    public void UpdateTitleInfo (Player player, TitleMold titleMold, bool isBuff)
    {
        titleName.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (titleMold.name);
        titleName.color = isBuff ? TextUtils.friendlyColor : TextUtils.enemyColor;

        // The stats are passed through BuffUtils.ConcatenateStats first, and each returned entry
        // becomes one line of the label.
        List<MeltaTro.Data.Stat> ConcatedStat = BuffUtils.ConcatenateStats (((MeltaTro.Data.Title) titleMold).stats);

        string statString = string.Empty;
        foreach (MeltaTro.Data.Stat stat in ConcatedStat) {
            string modifierSignedString = CostUtils.DisplayModifierAsSignedPercentage (stat.Modifier);
            // Stats with the "dummy" subtype take their name from the script language table; all
            // others use the server table.
            string statName = (stat.Subtype.Equals ("dummy")) ?
                    BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry (stat.Name) : BelsaNex.ClientUnity.Localization.LanguageContext.GetServerLanguageEntry (stat.Name);

            // A newline is added only between entries, so the label has no leading or trailing
            // blank line.
            if (string.IsNullOrEmpty (statString))
                statString = modifierSignedString + " " + statName;
            else
                statString += "\n" + modifierSignedString + " " + statName;

        }
        statsLabel.text = statString;

        medalIcon.sprite = isBuff ? ResourceManager.GetTitleSpriteResource ("icon_title_buff") :
                                   ResourceManager.GetTitleSpriteResource ("icon_title_debuff");
        medalGlow.color = isBuff ? TextUtils.titleBuffMedalGlow : TextUtils.titleDebuffMedalGlow;

        titleDetailsSpinner.SetActive (false);
        UpdateInfoPanel (player, titleMold.subtype);
    }

    private void UpdateInfoPanel (Player player, string titleSubtype)
    {
        // All three sub-panels are hidden first, so exactly one is shown when a branch finishes.
        assignPanel.gameObject.SetActive (false);
        cooldownPanel.gameObject.SetActive (false);
        removePanel.gameObject.SetActive (false);
        // A null holder means no one in the realm has this title.
        if (player == null) {
            //title can be assigned
            if (targetPlayer != null && targetPlayer.Title != null &&
                targetPlayer.Title.GrantedTime + WonderUtils.GetTitleLockTime () > TimerManager.GetServerTimeSeconds ()) {
                medalGlow.gameObject.SetActive (false);
                //Has title but is cooldown locked [shows cooldown timer and lets player clear title]
                //This is mostly just for display in error situations, such as a disk error preventing title clear
                cooldownPanel.Init (targetPlayer.Title.GrantedTime, true);
                cooldownPanel.gameObject.SetActive (true);
            } else {
                medalGlow.gameObject.SetActive (true);
                //does not have title [allows player to select to have this title]
                assignPanel.Init (targetPlayer, titleSubtype);
                assignPanel.gameObject.SetActive (true);
            }
        } else if (targetPlayer != null && player.UniqueId == targetPlayer.UniqueId) {
            medalGlow.gameObject.SetActive (false);
            //title can be removed after cooldown from targetPlayer
            if (targetPlayer.Title != null && targetPlayer.Title.GrantedTime + WonderUtils.GetTitleLockTime () > TimerManager.GetServerTimeSeconds ()) {
                //cooldown timer
                cooldownPanel.Init (targetPlayer.Title.GrantedTime, true);
                cooldownPanel.gameObject.SetActive (true);
            } else {
                //has title and is allowed to remove this title
                removePanel.Init (player, true);
                removePanel.gameObject.SetActive (true);
            }

        } else if (player.Title != null && player.Title.GrantedTime + WonderUtils.GetTitleLockTime () > TimerManager.GetServerTimeSeconds ()) {
            medalGlow.gameObject.SetActive (false);
            //title is assigned but on cooldown for another player
            cooldownPanel.Init (player.Title.GrantedTime, false);
            cooldownPanel.gameObject.SetActive (true);
        } else {
            medalGlow.gameObject.SetActive (false);
            //another player has this title
            removePanel.Init (player, false);
            removePanel.gameObject.SetActive (true);
        }

        // The player spinner is hidden after whichever branch ran.
        playerDetailsSpinner.SetActive (false);
    }

    public override bool BlockInput ()
    {
        return true;
    }

    public void OnBackClick ()
    {
        ActivityManager.Back (true);
    }

    public void OnCloseClick ()
    {
        ActivityManager.Close (true);
    }

    private enum PanelState
    {
        Buffs,
        Debuffs
    }
}
