/*
 * Fills one alliance row with its name, emblem sprite by icon, shortened power and members as
 * count/max; a power or member count of zero or below shows "-".
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementAlliance : MonoBehaviour
{
	public Image allianceImage;
	public Text allianceName;
	public Text alliancePower;
	public Text allianceNumMembers;
	public Button allianceView;

	public void SetAlliance(Alliance alliance)
	{
		this.allianceName.text = alliance.Name;
		this.allianceImage.sprite = ResourceManager.GetAllianceEmblemResource(alliance.Icon);
		this.alliancePower.text = alliance.NetworkPower > 0 ? TextUtils.DisplayShortenedValue(alliance.NetworkPower) : "-";
		this.allianceNumMembers.text = alliance.NetworkMemberCount > 0 ? alliance.NetworkMemberCount + "/" + alliance.NetworkMaxMemberCount : "-";
	}
}
