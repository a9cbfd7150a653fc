/*
 * Shows how a leaderboard row's rank moved. With previous position data it shows an arrow and the
 * size of the change, and without it shows a new-entrant marker instead. Unranked hides all three
 * elements, and Init switches the arrow and value back on each time it gets data, so recycled rows
 * are reset.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RankChangeComponent : MonoBehaviour
{
    public Image rankChangeArrow;
    public Text rankChangeValue;
    public GameObject newEntrantIndicator;

    public void Init(int rank, ToplistPosition positionData)
    {
        if(positionData != null)
        {
            newEntrantIndicator.SetActive(false);
            rankChangeValue.gameObject.SetActive(true);
            rankChangeArrow.gameObject.SetActive(true);

            UpdateRankChange(positionData.Position, rank);
        }
        else
        {
            newEntrantIndicator.SetActive(true);
            rankChangeValue.gameObject.SetActive(false);
            rankChangeArrow.gameObject.SetActive(false);
        }
    }

    public void Unranked()
    {
        newEntrantIndicator.SetActive(false);
        rankChangeValue.gameObject.SetActive(false);
        rankChangeArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lower numbers are better ranks. From 5 to 3 gives an upright arrow in the success colour and
    /// "2". From 3 to 5 rotates the arrow 180 degrees, in the problem colour, with "2". Equal ranks
    /// hide the arrow and show " --" in the inactive colour.
    /// </summary>
    private void UpdateRankChange(int oldRank, int newRank)
    {
        if(oldRank < newRank)
        {
            rankChangeArrow.color = TextUtils.problemColor;
            rankChangeArrow.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);

            rankChangeValue.color = TextUtils.problemColor;
            rankChangeValue.text = ((newRank - oldRank).ToString());
        }
        else if(oldRank > newRank)
        {
            rankChangeArrow.color = TextUtils.successColor;
            rankChangeArrow.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);

            rankChangeValue.color = TextUtils.successColor;
            rankChangeValue.text = ((oldRank - newRank).ToString());

        }
        else
        {
            rankChangeArrow.gameObject.SetActive(false);

            rankChangeValue.color = TextUtils.inactiveColor;
            rankChangeValue.text = " --";
        }
    }
}
