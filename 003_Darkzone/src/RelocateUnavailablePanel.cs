/*
 * Decides whether the player can relocate now and explains why not. IsUnavailable is true when any
 * of three checks holds: a captured hero, alliance leadership without a standard relocate item, or
 * a rally in progress. Init shows the matching containers, and the rally message takes precedence
 * over the leader message.
 */
using BelsaNex.ClientUnity.Activity;
using MeltaTro.Data;
using System.Collections.Generic;
using UnityEngine;

public class RelocateUnavailablePanel : WindowPanel
{
    public GameObject capturedHeroContainer;

    public GameObject allianceLeaderContainer;

    public GameObject rallyContainer;

    public void Init()
    {
        // Containers start in a known state, and each one is then set from its own check below.
        capturedHeroContainer.SetActive(true);
        allianceLeaderContainer.SetActive(false);
        rallyContainer.SetActive(false);

        if (IsCapturedHero())
        {
            capturedHeroContainer.SetActive(true);
        }
        else
        {
            capturedHeroContainer.SetActive(false);
        }

        // When a rally is in progress the leader container stays hidden, even for a leader.
        if (HasRallyInProgress())
        {
            rallyContainer.SetActive(true);
            allianceLeaderContainer.SetActive(false);
        }
        else
        {
            if (IsAllianceLeader())
            {
                allianceLeaderContainer.SetActive(true);
            }
            else
            {
                allianceLeaderContainer.SetActive(false);
            }

            rallyContainer.SetActive(false);
        }
    }

    public bool IsUnavailable()
    {
        if (IsCapturedHero() || IsAllianceLeader() || HasRallyInProgress())
        {
            return true;
        }

        return false;
    }

    private bool HasRallyInProgress()
    {
        Player player = Player.GetCurrentPlayer();
        // Counts both a rally the player started and units the player has sent to rallies.
        return player.HasRallyInProgress() || player.HasRalliedUnits();
    }

    /// <summary>
    /// The hero counts as captured when the player has no hero and the captured list isn't null. An
    /// empty list still counts.
    /// </summary>
    private bool IsCapturedHero()
    {
        Player player = Player.GetCurrentPlayer();
        Hero playerHero = player.GetHero();
        if(playerHero == null)
        {
            List<CapturedHeroes> capturedHeroes = player.NetworkCapturedHeroes;
            if(capturedHeroes == null)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    private bool IsAllianceLeader()
    {
        Player player = Player.GetCurrentPlayer();
        // Holding a standard city_relocate item exempts the player from this check, whatever their
        // rank.
        if(player.Inventory.Quantity(RelocatePanel.relocateItemTag) > 0)
        {
            return false;
        }

        if (player.HasAlliance())
        {
            // Leadership is decided by comparing rank subtypes with the leader rank's subtype.
            if (player.AllianceRank.Subtype == AllianceRank.GetLeaderRank().Subtype)
            {
                return true;
            }
            return false;
        }

        return false;
    }

    private void OnEnable()
    {
    }

    public void OnClick()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }

    public override bool DarkBlur()
    {
        return true;
    }
}
