using System;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity;
using BelsaNex.ClientUnity.Config;
using BelsaNex.ClientUnity.Config.Server;
using MeltaTro.Data;

// Various utility functions used throughout the rally system.
public static class RallyUtils
{
    // Returns true if the player has already send a join march for this
    // destination coordinate. Note that the march could have returned already
    // and will still return true in that sitation.
    public static bool HasAlreadySentJoinMarch(int destinationX, int destinationY)
    {
        // Throws if there is no current player, unlike the other helpers that check for null.
        Player player = Player.GetCurrentPlayer();
        List<March> marches = player.GetMarches();
        for (int i = 0; i < marches.Count; ++i)
        {
            March march = marches[i];
            if (march.Intent == MarchIntent.JoinRally &&
                march.DestinationX == destinationX &&
                march.DestinationY == destinationY &&
                march.Stage != MarchStage.Returning)
            {
                return true;
            }
        }

        return false;
    }

    public static bool HasAlliancePermission()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
        {
            return false;
        }

        return player.AllianceRank.HasPermission("rally");
    }

    public static bool CanAffordRallyCost()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        // Uses the same cost as CreateRallyTask deducts, so the check and the charge stay the
        // same.
        return player.CurrencySet.CanSubtract(CurrencyType.Alliance.GetCurrencyKey(), GetRallyStartCost());
    }

    public static bool IsRallyInProgress()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return false;
        }

        return player.HasRallyInProgress();
    }

    // Use the rally cache instead of checking the home city players since the
    // home city doesn't have a rally situation room that may be in progress.
    public static int GetRallyCountCached()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null || player.NetworkAlliance == null)
        {
            return 0;
        }

        var rallyCache = player.Controller.GetRallyCache();
        if (rallyCache != null)
        {
            // The count includes every cached rally, both briefing and deployed ones.
            return rallyCache.Count();
        }

        // Unable to return rally count.
        return 0;
    }

    public static int GetRallyLimit(Player player)
    {
        if (player == null)
        {
            return 0;
        }

        // The stat is truncated to an int; a missing player gives a limit of 0, which blocks
        // creation.
        return (int)player.GetStatValue("alliance_rally_limit");
    }

    public static bool IsRallyInProgress(Structure situationRoom)
    {
        // Returns whether or not a rally is in the countdown phase.
        return situationRoom != null && situationRoom.RallyStartTime > 0 && situationRoom.RallyStartTime > TimerManager.GetServerTimeSeconds();
    }

    public static int GetBriefingDurationSeconds(BriefingDuration duration)
    {
        // The enum value is used as an index into the server-configured rally_seconds array.
        int intDuration = (int)duration;
        int[] intDurations = GetRallyDurations();
        if (intDurations == null || intDuration < 0 || intDuration >= intDurations.Length)
        {
            // -1 marks an unknown duration, and CreateRallyTask rejects durations that are not
            // positive.
            return -1;
        }

        return intDurations[intDuration];
    }

    public static int GetRallyStartCost()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        // Falls back to 2500 when there is no server config or no key.
        return serverConfig != null ? serverConfig.GetInteger("rally_start_cost", 2500) : 2500;
    }

    public static int GetRallyGoLevel()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        return serverConfig != null ? serverConfig.GetInteger("rally_go_level", 8) : 8;
    }

    public static int[] GetRallyDurations()
    {
        ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
        // Returns null without a server config, which makes every briefing duration invalid.
        return serverConfig != null ? serverConfig.GetIntegerArray("rally_seconds") : null;
    }
}
