using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of stationed troops: the unit's name and quantity, with the owner and the map place
/// (-1, -1 for none) the row belongs to.
/// </summary>
public class ComponentPanelOutpostTroops : MonoBehaviour
{
	public GameObject background;
	public Text unitNameText;
	public Text quantityText;

	private long playerUid;
	private int x;
	private int y;

	public void SetUnitData(string unitName, long quantity, long playerUid, int x, int y)
	{
		this.playerUid = playerUid;
		this.x = x;
		this.y = y;
		unitNameText.text = unitName;
		quantityText.text = TextUtils.DisplayShortenedValue(quantity);
	}

	public long GetPlayerUid()
	{
		return playerUid;
	}

	public int GetX()
	{
		return x;
	}

	public int GetY()
	{
		return y;
	}
}
