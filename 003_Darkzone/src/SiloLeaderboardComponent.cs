/*
 * One leaderboard row for an alliance's score at a silo, or a placeholder row when no alliance has
 * any.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class SiloLeaderboardComponent : MonoBehaviour
{
    public Text rank;
    public Text allianceTag;
    public Text allianceName;
    public Text score;
    public Image background;

    /// <summary>
    /// The parameters share names with the fields, hence the this. prefixes. The tag is
    /// friendly-coloured only for the current player's alliance UID, and the background is set only
    /// when one is assigned.
    /// </summary>
    public void Init(bool showBackground, int rank, string tag, string name, int score, long allianceUID)
    {
        this.rank.text = rank.ToString();

        allianceTag.text = "(" + tag + ")";
        if (allianceUID == Player.GetCurrentPlayer().allianceUID.GetUniqueId())
            allianceTag.color = TextUtils.friendlyColor;
        else
            allianceTag.color = TextUtils.enemyColor;

        allianceName.text = name;
        this.score.text = score.ToString();
        
        if (background != null)
            background.enabled = showBackground;
    }

    /// <summary>
    /// The placeholder shows first place with no tag, a dash for the name and a score of 0.
    /// </summary>
    public void InitNoScore()
    {
        rank.text = "1";

        allianceTag.text = string.Empty;

        allianceName.text = "-";
        score.text = "0";

        if (background != null)
            background.enabled = true;
    }
}
