using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Utils;

public class MarchInfoPanelDetailed : MarchInfoPanel
{
	public Text playerName;
	public Text playerPower;
	public Text allianceTag;
	/// <summary>
	/// Fills the owner fields before the base sets the march, title and timer.
	/// </summary>
	public override void SetMarch(March march)
	{
		playerName.text = march.GetOwner().Name;

		if (march.GetOwner().HasAlliance())
		{
			allianceTag.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), march.GetOwner());
			allianceTag.gameObject.SetActive(true);
			allianceTag.text = " [ " + march.GetOwner().NetworkAlliance.Tag + " ] ";
		}
		else
		{
			allianceTag.gameObject.SetActive(false);
		}

		// A NetworkPower of zero is treated as unset and falls back to Power.
		long power = march.GetOwner().NetworkPower;
		if (power == 0)
		{
			power = march.GetOwner().Power;
		}

		playerPower.text = TextUtils.DisplayShortenedValue(power);

		base.SetMarch(march);
	}

	public override MarchInfoPanelType GetMarchPanelType()
	{
		return MarchInfoPanelType.Basic;
	}
}
