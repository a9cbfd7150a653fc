/*
 * Shows the top entry of a ranking as an alliance name with a colored tag, or as a player name
 * when only a player is given, and hides the container when both are null.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;

using MeltaTro.Scene;

using MeltaTro.Utils;

public class RankingTypeComponent : MonoBehaviour
{
	public GameObject   topRankContainer;
	public Text         topRankTag;
	public Text         topRankName;

	public void Init( Player player, Alliance alliance )
	{
		if ( player == null && alliance == null ) {
			topRankContainer.SetActive( false );
			return;
		}

		if ( alliance != null )
		{
			Color textColor = AllianceUtils.AllianceColor( player, alliance.Tag );

			topRankName.text = alliance.Name;
			topRankTag.text = alliance.Tag;
			topRankTag.color = textColor;
		}
		else
		{
			// A player entry has no tag, so the tag text is hidden.
			topRankTag.gameObject.SetActive( false );
			topRankName.text = player.Name;
		}
	}

	public void OnClick()
	{
	}
}
