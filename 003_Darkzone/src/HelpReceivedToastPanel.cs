/*
 * Toast telling the player that alliance members helped with their requests, merging several helps
 * into one message. Init looks for a running game timer whose type matches the request's subtype.
 * Requests are then grouped in queue by the timer's action name and target text; requests without
 * that text share one group whose texts are both null. ToastStart takes only the front group: a
 * single entry shows the helper's name, while several entries show a count. The details line shows
 * helper progress either way. The group is then removed and its entries cleared.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using UnityEngine;
using UnityEngine.UI;

/**
 * Toast to alert players when they received a help requests from an alliance member
 */
public class HelpReceivedToastPanel : ToastPanel {

    public Text titleText;
    public Text detailsText;

    [Translate("Help Received From {0}", false)]
    public const string allianceMemberHelpedTitle = "alliance_help_received_toast_title";

    [Translate("{0} {1} - {2} / {3}", false)]
    public const string allianceHelpDetails = "alliance_help_received_toast_details";

    [Translate("Help Complete - {0} / {1}", false)]
    public const string allianceHelpCompleteDetails = "alliance_help_received_toast_complete_details";

    [Translate("Help Received From {0} Players", false)]
    public const string allianceMultipleMembersHelpedTitle = "alliance_help_received_multiple_toast_title";

    /// <summary>
    /// One help received: the helper's name and the request it was for.
    /// </summary>
    private struct Entry
    {
        public readonly string playerName;
        public readonly AllianceHelpRequest request;

        public Entry(string playerName, AllianceHelpRequest request)
        {
            this.playerName = playerName;
            this.request = request;
        }
    }

    /// <summary>
    /// A group of help entries that share the same action and target text. When either text is
    /// null, the details line falls back to the complete template.
    /// </summary>
    private class HelpRequestDetails
    {
        public readonly string actionDescription;
        public readonly string targetDescription;
        public List<Entry> entries = new List<Entry>();

        public HelpRequestDetails(string actionDescription, string targetDescription)
        {
            this.actionDescription = actionDescription;
            this.targetDescription = targetDescription;
        }
    }

    /// <summary>
    /// Groups in arrival order. ToastStart consumes them from the front.
    /// </summary>
    private List<HelpRequestDetails> queue = new List<HelpRequestDetails>();

    override public CanvasGroup CanvasGroup {
        get {
            return GetComponent<CanvasGroup>();
        }
    }

    override public RectTransform RectTransform {
        get {
            return GetComponent<RectTransform>();
        }
    }

    override public bool IsActionResponse {
        get {
            return false;
        }
    }

    //### Public ###
    public void Init( string playerName, AllianceHelpRequest request) {
        // The timer decides the grouping. With a timer, the entry joins the group for its action
        // and target text; without one, it joins the shared null group.
        GameTimer gameTimer = GetRequestTimer( request );

        if ( gameTimer != null ) {
            Enqueue( gameTimer, playerName, request );
        } else {
            Enqueue ( playerName, request );
        }
    }

    //### Private ###

    private GameTimer GetRequestTimer( AllianceHelpRequest request ) {

        // Returns the first GameTimer whose type is among the types mapped from the request's
        // subtype. Returns null when there is no TimerManager or no timer matches.
        TimerManager timerManager = TimerManager.Instance();
        if ( timerManager != null ) {
            foreach ( ITimer timer in timerManager.GetTimers()) {
                GameTimer gameTimer = timer as GameTimer;
                if ( gameTimer != null ) {
                    TimerType[] timerTypes = EnumUtils.SubtypeToTimerTypes(request.Subtype );
                    if ( IsTimerOfType( gameTimer,  timerTypes ) ) {
                        return gameTimer;
                    }
                }
            }
        }
        return null;
    }

    private bool IsTimerOfType( GameTimer gameTimer,  TimerType[] timerTypes ) {
        // A null mapping matches no timer, so the request falls to the no-timer path.
        if ( timerTypes != null ) {
            for ( int i=0; i < timerTypes.Length; i++) {
                TimerType timerType = timerTypes [i];
                if ( gameTimer.GetTimerType() == timerType ) {
                    return true;
                }
            }
        }

        return false;
    }
    private void Enqueue( GameTimer gameTimer, string playerName, AllianceHelpRequest request ) {
        ITimerDescription timerDescription = GameScene.Get().timerDescriptions.GetTimerDescriptionHelper( gameTimer );
        // If no description helper exists for the timer, both texts are null. The entry then lands
        // in the same group as requests with no timer, because string.Equals treats two nulls as
        // equal.
        string actionDescription = timerDescription != null ? timerDescription.GetTimerActionName(gameTimer) : null;
        string targetDescription = timerDescription != null ? timerDescription.GetTimerActionDescription(gameTimer) : null;

        // first find if this request type is in the queue
        HelpRequestDetails helpRequestDetails = this.queue.Find (searchDetails => 
            string.Equals(actionDescription, searchDetails.actionDescription) && string.Equals(targetDescription, searchDetails.targetDescription) ) ;

        // The first request for an action and target pair opens a new group at the end of the
        // queue.
        if ( helpRequestDetails == null ) {
            helpRequestDetails = new HelpRequestDetails (actionDescription, targetDescription);
            queue.Add(helpRequestDetails);
        }

        // add this entry to the request details
        Entry entry = new Entry(playerName, request);
        helpRequestDetails.entries.Add(entry);
    }

    private void Enqueue( string playerName, AllianceHelpRequest request) {
        
        // first find if this request type is in the queue
        HelpRequestDetails helpRequestDetails = this.queue.Find (searchDetails => 
            searchDetails.actionDescription == null && searchDetails.targetDescription == null) ;

        if ( helpRequestDetails == null ) {
            helpRequestDetails = new HelpRequestDetails (null, null);
            queue.Add(helpRequestDetails);
        }

        // add this entry to the request details
        Entry entry = new Entry(playerName, request);
        helpRequestDetails.entries.Add(entry);
    }

    override public void ToastStart () {
        if (queue.Count > 0) {
            HelpRequestDetails helpRequestDetails = queue [0];
            List<Entry> entries = helpRequestDetails.entries;
            // A single entry names the helper. Two or more entries switch to the count title.
            if (entries.Count == 1) {
                Entry entry = entries [0];
                SetDetails (entry.playerName, entry.request, helpRequestDetails.actionDescription, helpRequestDetails.targetDescription);
            } else {
                FillMultipleWaitingDetails (helpRequestDetails);
            }
            // The shown group leaves the queue, so further help for the same action builds a fresh
            // group for a later toast.
            queue.RemoveAt (0);
            entries.Clear ();
        }
    }

    /// <summary>
    /// The title names the helper in bold via Player.GetDisplayName. The details give the action
    /// and target text, then helpers against the request's limit; 3 helpers with a limit of 10 end
    /// in "3 / 10". If either text is null, the complete template is used with just the two
    /// numbers.
    /// </summary>
    private void SetDetails(string playerName, AllianceHelpRequest request, string actionDescription, string targetDescription ) {

        titleText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceMemberHelpedTitle),
            "<b>" + Player.GetDisplayName( playerName ) + "</b>");

        if ( actionDescription != null && targetDescription != null ) {
            detailsText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceHelpDetails)
                , actionDescription, targetDescription, request.helpers.Count, request.Limit );
        } else {
            detailsText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceHelpCompleteDetails), request.helpers.Count, request.Limit );
        }
    }

    /// <summary>
    /// The title counts entries in the group, not distinct players, so the same helper appearing
    /// twice counts as 2.
    /// </summary>
    private void FillMultipleWaitingDetails( HelpRequestDetails details ) {
        titleText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceMultipleMembersHelpedTitle),
            "<b>" + details.entries.Count + "</b>");

       // The progress numbers come from the entry whose request has the most helpers.
       AllianceHelpRequest request = GetMostRecentRequestEntry(details).request;
        if ( details.actionDescription != null && details.targetDescription != null ) {
           detailsText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceHelpDetails)
               , details.actionDescription, details.targetDescription, request.helpers.Count, request.Limit );
        } else {
           detailsText.text = StringUtils.SafeFormat( LanguageContext.GetScriptLanguageEntry(allianceHelpCompleteDetails), request.helpers.Count, request.Limit);
        }
    }

    /// <summary>
    /// Picks the entry with the highest helpers count and keeps the earliest one on ties; counts 2,
    /// 5, 5 select the second entry. It needs at least one entry, which holds because a group is
    /// only created together with its first entry.
    /// </summary>
    private Entry GetMostRecentRequestEntry( HelpRequestDetails details ) {

        List<Entry> entries = details.entries;
        Entry entry = entries[0];
        for ( int i=1; i < entries.Count; i++) {
            Entry anotherEntry = entries [i];
            if ( anotherEntry.request.helpers.Count > entry.request.helpers.Count ) {
                entry = anotherEntry;
            }
        }

        return entry;
    }

    override public void ToastEnd() {
    }
}
