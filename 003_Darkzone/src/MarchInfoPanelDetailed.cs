/*
 * Extends the march panel with the owner's name, alliance tag and power, filled in before the base
 * SetMarch builds the rest. It also maps the march intent onto a panel layout category.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Utils;

public class MarchInfoPanelDetailed : MarchInfoPanel
{
	public Text playerName;
	public Text playerPower;
	public Text allianceTag;
	public override void SetMarch(March march)
	{
		playerName.text = march.GetOwner().Name;

		if (march.GetOwner().HasAlliance())
		{
			// The tag takes the same relationship color the base class compares against pact and
			// enemy colors.
			allianceTag.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), march.GetOwner());
			allianceTag.gameObject.SetActive(true);
			allianceTag.text = " [ " + march.GetOwner().NetworkAlliance.Tag + " ] ";
		}
		else
		{
			allianceTag.gameObject.SetActive(false);
		}

		// A zero NetworkPower falls back to Power. For example, NetworkPower 0 and Power 12000
		// shows the shortened form of 12000.
		long power = march.GetOwner().NetworkPower;
		if (power == 0)
		{
			power = march.GetOwner().Power;
		}

		playerPower.text = TextUtils.DisplayShortenedValue(power);

		base.SetMarch(march);
	}

	/// <summary>
	/// The type of the prefab that TileSelectionResources.GetMarchPanel picks for the march's intent.
	/// </summary>
	public override MarchInfoPanelType GetMarchPanelType()
	{
		// Every intent not listed, such as Delivery, AttackScout or JoinRally, maps to
		// TradeOrScout.
		switch (march.Intent)
		{
			case MarchIntent.Assist:
			case MarchIntent.Gather:
			case MarchIntent.Transfer:
			case MarchIntent.Build:
				return MarchInfoPanelType.AssistOrGather;
			case MarchIntent.AttackMarch:
			case MarchIntent.AttackPlayerRaid:
			case MarchIntent.AttackPlayerDestroy:
			case MarchIntent.AttackPlayerCapture:
			case MarchIntent.AttackNpc:
			case MarchIntent.Contest:
			case MarchIntent.Secure:
			case MarchIntent.Rally:
				return MarchInfoPanelType.Attack;
			default:
				return MarchInfoPanelType.TradeOrScout;
		}
	}
}
