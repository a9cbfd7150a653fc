/*
 * Shows a mothership banner. The canvas is visible only when a mothership exists, has a status
 * other than None and has a leading alliance. The background is chosen by that status, and the
 * alliance tag and name are coloured by the current player's alignment with the alliance. OnEnable
 * first refreshes from the realm currently viewed on the world map and then subscribes to
 * securable events; OnDisable removes the handler. A state change into Secured launches fireworks.
 */
using MeltaTro.Data;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MotherShipCanvas : MonoBehaviour {
    public Sprite controlledBackground;
    public Sprite securedBackground;
    public Canvas canvas;
    public Image background;
    public Text statusText;
    public Image statusIcon;

    public FireworkSystem fireworks;
    
    public void OnEnable() {
        Init();

        PlayerEvents.HandlePlayerEvents(delegate(PlayerEvents events)
        {
            events.SecurableEvent += OnSecurableEvent;
        });
    }

    public void OnDisable() {
        PlayerEvents.HandlePlayerEvents(delegate (PlayerEvents events) {
            events.SecurableEvent -= OnSecurableEvent;
        });
    }

    public void Reset() {
        canvas.enabled = false;
    }

    public void Init() {
        WorldMapController wmc = WorldMapController.Get();
        // Uses the realm the world map view is currently showing to find that realm's mothership.
        WorldMapSecurableController wmsc = WorldMapSecurableController.Get(wmc.worldMapView.GetViewingRealm());
        Init(wmsc.GetMothership());
    }

    public void Init(long realmUid) {
        WorldMapSecurableController wmsc = WorldMapSecurableController.Get(realmUid);
        Init(wmsc.GetMothership());
    }
    
    public void Init(Location mothership) {
        if (mothership == null)
        {
            canvas.enabled = false;
            return;
        }

        AllianceControl alliance = mothership.GetLeadingAlliance();
        MothershipStatusType mothershipStatus = AllianceUtils.GetMothershipState(mothership);
        
        // A status of None or a missing leading alliance hides the canvas and skips the sprite and
        // text updates.
        if (mothershipStatus == MothershipStatusType.None || alliance == null) {
            canvas.enabled = false;
        } else {
            if (!canvas.enabled) {
                canvas.enabled = true;
            }
            
            SetBackground(mothershipStatus);
            SetText(alliance);
        }
    }

    private void OnSecurableEvent(object sender, System.EventArgs e)
    {
        SecurableEventArgs args = e as SecurableEventArgs;
        SecurableEventType eventType = args.eventType;
        // Only MotherShipStateChanged is acted on; every other securable event type is ignored.
        switch (eventType)
        {
            case SecurableEventType.MotherShipStateChanged:
                OnStateChange(AllianceUtils.GetMothershipState(args.GetSecurable()), args.GetPreviousStatus());
                break;
        }
    }
    
    private void SetBackground(MothershipStatusType mothershipStatus)
    {
        // Controlled picks the controlled sprite; any other status that reaches this point uses
        // the secured sprite.
        background.sprite = mothershipStatus == MothershipStatusType.Controlled ? controlledBackground : securedBackground;
    }
    
    private void SetText(MeltaTro.Data.AllianceControl alliance)
    {
        string allianceName = alliance.networkAllianceName;
        string allianceTag = alliance.networkAllianceTag;
        int allianceIcon = alliance.networkAllianceIcon;

        statusIcon.sprite = ResourceManager.GetAllianceEmblemResource(allianceIcon);

        MeltaTro.Data.Player currentPlayer = MeltaTro.Data.Player.GetCurrentPlayer();
        PlayerAlignmentType alignmentType = currentPlayer.GetAlignmentWith(alliance.Alliance);

        string toHex;
        
        // Friendly and NonAggression get their own colours; Enemy and any other alignment fall
        // through to the enemy hex.
        if (alignmentType == PlayerAlignmentType.Friendly)
            toHex = TextUtils.friendlyHex;
        else if (alignmentType == PlayerAlignmentType.NonAggression)
            toHex = TextUtils.pactHex;
        else
            toHex = TextUtils.enemyHex;
            
        // Example: tag ABC and name North give "<color=hex>[ABC] North</color>", a rich-text
        // colour tag around the bracketed tag and name.
        statusText.text = "<color=" + toHex + ">[" + allianceTag + "] " + allianceName + "</color>";
    }

    private void OnStateChange(MothershipStatusType currentState, MothershipStatusType previousState)
    {
        // A repeated state is ignored, so fireworks (5 volleys, 0.5f) fire only on a transition
        // into Secured.
        if (currentState == previousState)
            return;

        if (currentState == MothershipStatusType.Secured)
        {
            fireworks.PerformVolleys(5, 0.5f);
        }
    }
}
