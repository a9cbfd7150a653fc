/*
 * Acts as a resource generator that looks for a march of the current player that is stuck well
 * past its stage deadline. When it finds one, it logs a single warning describing that march and
 * removes itself from the session's resource producer, so it reports at most once per
 * registration.
 */
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Data.Resource;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using System.Collections.Generic;

public class MarchDebugMonitor : IResourceGenerator
{
    /// <summary>
    /// Grace period in seconds added to a march's stage completion time, compared against server
    /// time in seconds.
    /// </summary>
    private const int marchBrokenDelay = 60;

    public void GenerateResources()
    {
        March currentMarch = GetBrokenMarch();
        if ( currentMarch != null )
        {
            GameSession session = GameSession.GetCurrentSession();
            LogUtils.LogWarning( "Broken March: " + currentMarch.Intent + ", Stage: " + currentMarch.Stage + "; " + ( currentMarch.GetOwner() != null ? currentMarch.GetOwner().GetDisplayName() : "Unknown" ) );
            session.GetResourceProducer().RemoveGenerator( this );
        }
    }

    private March GetBrokenMarch()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player == null )
        {
            return null;
        }
        List<March> playerMarches = player.GetMarches();
        foreach ( March march in playerMarches )
        {
            // A march is broken only if it is past stage 0, is not contesting, securing or
            // gathering, and has a positive completion time that server time exceeds by more than
            // 60; e.g. completion at 1000 counts as broken from 1061.
            if ( march.Stage != 0 && march.Intent != MarchIntent.Contest && march.Intent != MarchIntent.Secure && march.Intent != MarchIntent.Gather && march.StageCompleteTime > 0 && TimerManager.GetServerTimeSeconds() > march.StageCompleteTime + marchBrokenDelay )
            {
                return march;
            }
        }
        return null;
    }
}
