/*
 * Extends the header with an edit icon and a player-name label. Both appear only when Activate is
 * given a name, and both are hidden again by Deactivate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalNetworkHeaderSelectAlly : GlobalNetworkHeader
{
	public Image editIcon;
    public Text playerNameLabel;

	public override void Deactivate()
	{
		base.Deactivate();

        editIcon.enabled = false;
        playerNameLabel.enabled = false;
    }

    public void Activate(string playerName)
    {
        Activate();
        editIcon.enabled = true;
        playerNameLabel.enabled = true;
        playerNameLabel.text = playerName;
    }
}
