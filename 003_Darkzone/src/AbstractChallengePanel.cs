using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Data;

/// <summary>
/// Base of the challenge window's tabs. While enabled it follows the player's challenge events and
/// passes them on as added, started and ended challenges; the tab is built on enable, and again on
/// a reload when it no longer matches the player's challenges.
/// </summary>
public abstract class AbstractChallengePanel : Panel {
    /// <summary>
    /// Scratch list of the uids a tab shows, for PanelRequiresUpdating.
    /// </summary>
    protected List<long> uids = new List<long>();

    public virtual void OnEnable() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.ChallengeEvent += OnChallengeEvent;
        }

        PopulatePanel();
    }

    public virtual void OnDisable() {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null) {
            playerEvents.ChallengeEvent -= OnChallengeEvent;
        }
    }

    private void OnChallengeEvent(object sender, EventArgs e) {
        if (this.IsDestroyed()) {
            return;
        }

        ChallengeEventArgs args = e as ChallengeEventArgs;
        if (args == null) {
            return;
        }

        switch (args.eventType) {
            case ChallengeEventType.ChallengeAdded:
                OnChallengeAdded(args.challengeUid);
                break;
            case ChallengeEventType.ChallengeStart:
                OnChallengeStart(args.challengeUid);
                break;
            case ChallengeEventType.ChallengeEnd:
                OnChallengeEnd(args.challengeUid);
                break;
            case ChallengeEventType.Reloaded:
                OnChallengesReloaded();
                break;
        }
    }

    protected virtual void OnChallengeAdded(long challengeUid) {
    }

    protected virtual void OnChallengeStart(long challengeUid) {
    }

    protected virtual void OnChallengeEnd(long challengeUid) {
    }

    protected virtual void OnChallengesReloaded() {
        if (PanelRequiresUpdating()) {
            PopulatePanel();
        }
    }

    /// <summary>
    /// The player's challenge with the uid, from any of the lists; null when there is none.
    /// </summary>
    protected Challenge GetChallenge(long challengeUid) {
        Player currentPlayer = Player.GetCurrentPlayer();
        if (currentPlayer == null || currentPlayer.NetworkChallenges == null) {
            return null;
        }

        return currentPlayer.NetworkChallenges.GetChallenge(challengeUid);
    }

    /// <summary>
    /// True when the tab shows other challenges than the player has.
    /// </summary>
    public abstract bool PanelRequiresUpdating();

    public abstract void PopulatePanel();
}
