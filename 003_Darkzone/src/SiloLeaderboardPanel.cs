/*
 * Leaderboard window for one silo: a title saying whether the silo is still contested or who
 * secured it, then the alliances ranked by control points. Init stores the silo and draws the
 * board. While the window is enabled, AllianceControlUpdated events for that same location redraw
 * it, and disabling forgets the silo and drops the rows. The top alliance goes into the fixed
 * rankedFirst row, and the others go into prefab rows below with alternating backgrounds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;

public class SiloLeaderboardPanel : WindowPanel {
    public Text siloName;
    public Button infoButton;
    public SiloLeaderboardComponent rankedFirst;
    public Transform leaderboardScrollView;
    public GameObject leaderboardPrefab;
    public Button backButton;
    public Button closeButton;

    public SecuringInfoPanel securingInfoPanel;

    WorldMapSilo silo;
    List<GameObject> scrollElements = new List<GameObject>();
    
    public void Awake(){
        infoButton.onClick.AddListener(OnInfoClick);
        backButton.onClick.AddListener(OnBackClick);
        closeButton.onClick.AddListener(OnCloseClick);
    }

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();

		if (playerEvents != null) {
			playerEvents.SecurableEvent += OnSecurableEvent;
		}
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
		
		if (playerEvents != null) {
			playerEvents.SecurableEvent -= OnSecurableEvent;
		}

        // Clearing the silo makes any event that still arrives return early in OnSecurableEvent.
        silo = null;
        UnityUtils.ClearGameObjectList(scrollElements);
    }

    private void OnSecurableEvent(object sender, EventArgs e) 
    {
        // Events are ignored while the panel is destroyed or inactive, or has no silo or location
        // to compare against.
        if (this.IsDestroyed() || !gameObject.activeSelf || silo == null || silo.GetLocation() == null)
            return;

        // The cast assumes every SecurableEvent carries SecurableEventArgs; any other EventArgs
        // type would throw InvalidCastException.
        SecurableEventArgs args = (SecurableEventArgs) e;
        if (args.eventType == SecurableEventType.AllianceControlUpdated) 
        {
            Location location = args.GetSecurable ();
            
            // Only updates for the location this board shows trigger a redraw; events for other
            // silos are dropped.
            if (silo.GetLocation().UniqueId == location.UniqueId)
            {
                UpdateUI();
            }
        }
    }

    public void Init(WorldMapSilo silo)
    {
        this.silo = silo;
        UpdateUI();
    }

    private void UpdateUI()
    {
        // A contested silo gets an orange active label; otherwise the title shows the leading
        // alliance's tag in friendly or enemy colour.
        if (silo.IsContested())
        {
            siloName.text = GetSiloName(silo) + " - " + TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("active_text_caps"), TextUtils.orangeHex);
        }
        else
        {
            string theColor = TextUtils.friendlyHex;
            if (silo.GetLeadingAllianceUid() != Player.GetCurrentPlayer().allianceUID.GetUniqueId())
                theColor = TextUtils.enemyHex;
            
            siloName.text = GetSiloName(silo) + " - " + TextUtils.AddColorTags(LanguageContext.GetScriptLanguageEntry("secured_by_text") + silo.GetLeadingAllianceTag(), theColor);
        }

        List<AllianceControl> allianceControls = silo.GetLocation().allianceControl ;
        // The lambda's parameters are swapped, so this sorts the list in place by points from
        // highest to lowest: 50, 120, 80 become 120, 80, 50.
        allianceControls.Sort((AllianceControl y, AllianceControl x) => x.Points.CompareTo(y.Points));

        UnityUtils.ClearGameObjectList(scrollElements);

        // With no alliances, the first row becomes the placeholder and no other rows are built.
        if (allianceControls.Count == 0) {
            rankedFirst.InitNoScore ();
            return;
        }

        //First
        AllianceControl allianceControl = allianceControls [0];
        // The leader always takes the fixed first row with its background shown; prefab rows start
        // from the second alliance.
        rankedFirst.Init (true, 1, allianceControl.networkAllianceTag, allianceControl.networkAllianceName, allianceControl.Points, allianceControl.Alliance);
        
        //Rest
        bool switchBackgroundColor = false;
        // Ranks continue from 2. The background flag starts false, so rank 2 is plain, rank 3
        // shaded, rank 4 plain, and so on.
        for (int i = 1; i < allianceControls.Count; i++)
        {
            AllianceControl control = allianceControls [i];
        	// Rows are appended to the list, which is cleared above before each rebuild.
        	AddElement(switchBackgroundColor, i + 1, control.networkAllianceTag, control.networkAllianceName, control.Points, control.Alliance);
            switchBackgroundColor = !switchBackgroundColor;
        }
    }

    private string GetSiloName(WorldMapSilo silo)
    {
		SiloType type = GameScene.Get().siloDescription.GetSiloNameFromCoords(silo.X, silo.Y);
		string siloDescription = GameScene.GetSiloDescription(type);

        return siloDescription;
    }

    private void AddElement(bool withBackground, int rank, string allianceTag, string allianceName, int score, long allianceUID)
    {
        GameObject instance = UnityUtils.InstantiateFromPrefab(leaderboardPrefab, leaderboardScrollView);
        SiloLeaderboardComponent leaderboardEntry = instance.GetComponent<SiloLeaderboardComponent>();

        leaderboardEntry.Init(withBackground, rank, allianceTag, allianceName, score, allianceUID );
        scrollElements.Add(instance);
    }

    public void OnInfoClick()
    {
        // The info panel is shown as an overlay on top of this window rather than replacing it.
        ActivityManager.Show(securingInfoPanel, PanelType.Overlay, false);
    }

    public void OnBackClick()
    {
        ActivityManager.Back();
    }

    public void OnCloseClick()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput() {
        return true;
    }
}
