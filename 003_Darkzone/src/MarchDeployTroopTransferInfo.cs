/*
 * Holds the text and icon references for a march objective display.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarchDeployTroopTransferInfo : MonoBehaviour
{

	public Text objectiveText;
	public Image objectiveIcon;
}
