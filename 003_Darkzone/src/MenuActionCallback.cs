/*
 * Base for menu actions aimed at an alliance member identified by playerUID, which subclasses set
 * in Start and reset to 0 in Stop. RetrievePlayer finds that id among the current player's
 * alliance members. OnPlayerUpdateEvent passes only alliance-member-request updates on to the
 * subclass.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;

internal abstract class MenuActionCallback
{
    protected long playerUID;

    public abstract void Start(Player player);

    public abstract void Stop();

    protected Player RetrievePlayer()
    {
        // A playerUID of 0 means there is no active target; it is what GoToMenuOption.Stop sets.
        // In that case the method returns null before doing any lookup.
        if (playerUID == 0)
        {
            return null;
        }

        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            return null;
        }

        Player currentPlayer = Player.GetCurrentPlayer();
        AllianceContainer allianceContainer = session.GetAllianceSystemCache()
            .GetContainer(currentPlayer.allianceUID.GetUniqueId());
        List<Player> allianceMembers = allianceContainer.LookupMembers();

        return allianceMembers.Find(target => { return playerUID == target.UniqueId; });
    }

    protected void OnPlayerUpdateEvent(object sender, EventArgs e)
    {
        PlayerUpdateEventArgs playerEvent = e as PlayerUpdateEventArgs;
        if (playerEvent.EventType == PlayerUpdateEventType.AllianceMemberRequest)
        {
            HandleAllianceMemberUpdate(playerEvent);
        }
    }

    protected abstract void HandleAllianceMemberUpdate(PlayerUpdateEventArgs playerEvent);
}
