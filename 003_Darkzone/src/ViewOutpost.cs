using MeltaTro.Data;
using UnityEngine.UI;

/// <summary>
/// The window of one outpost seen on the world map: its name, its owner and where it stands.
/// </summary>
public class ViewOutpost : WindowPanel
{
	public Text outpostNameText;
	public Text ownerNameText;
	public Text locationText;

	private RealmCity realmCity;

	public void SetRealmCity(RealmCity realmCity)
	{
		this.realmCity = realmCity;
		RefreshData();
	}

	public void RefreshData()
	{
		if (realmCity == null || realmCity.city == null)
		{
			return;
		}
		City city = realmCity.city;
		outpostNameText.text = city.GetDisplayName();
		ownerNameText.text = realmCity.player != null ? realmCity.player.GetDisplayName() : string.Empty;
		locationText.text = "X: " + city.X + " Y: " + city.Y;
	}

	public override bool BlockInput()
	{
		return true;
	}
}
