/*
 * Shows one title in a buff list with its localized name, description, an icon and color, and a
 * list of stat changes. Init picks the defender icon and orange name when the title's subtype
 * equals the alliance mothership leader title. Otherwise it uses the sign of the first stat to
 * choose the buff or debuff icon and the friendly or enemy color. Stats are merged by BuffUtils
 * and then printed one per line. The description and stat lines expand and collapse together under
 * one arrow.
 */
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffScrollTitleElement : MonoBehaviour
{
    public Image titleIcon;
    public Text titleName;
    public Button expandButton;

    public Text description;
    public Text statChanges;
    public Image expandArrow;

    Title title;

    int collapsedButtonAngle = 180;
    int expandedButtonAngle = 90;

    public void Init(Title title)
    {
        this.title = title;

        expandButton.onClick.AddListener(() => ExpandButtonOnClick());

        titleName.text = LanguageContext.GetServerLanguageEntry(title.Name);
        description.text = GameScene.GetTitleDescription(EnumUtils.GetTitleType(title.Subtype));

        // Decide on icon and corresponding color
        string leaderTitle = AllianceUtils.GetMotherShipLeaderTitle();
        if (title.Subtype.Equals(leaderTitle))
        {
            titleIcon.sprite = ResourceManager.GetTitleSpriteResource("icon_title_defender");
            titleName.color = TextUtils.orangeColor;
        }
        else 
        {
            // A title with no stats keeps the prefab's icon and name color. Only the first stat
            // decides, and a modifier of exactly 0 counts as negative.
            if (title.stats != null && title.stats.Count > 0)
            {
                bool positive = title.stats[0].Modifier > 0;
                titleIcon.sprite = positive ? ResourceManager.GetTitleSpriteResource("icon_title_buff") : ResourceManager.GetTitleSpriteResource("icon_title_debuff");
                titleName.color = positive ? TextUtils.friendlyColor : TextUtils.enemyColor;
            }
        }

        HandleStats();
        ElementResize(collapsedButtonAngle, false);
    }

    private void HandleStats()
    {
        List<Stat> stats = title.stats;

        // Concatenation needed
        stats = BuffUtils.ConcatenateStats(stats);

        string statChangeString = string.Empty;
        foreach (var stat in stats)
        {
            string sign = CostUtils.DisplayModifierAsSignedPercentage(stat.Modifier);
            // Dummy stats use a script localization key; others use the server localization
            string translation = (stat.Subtype != null && stat.Subtype == "dummy") ? LanguageContext.GetScriptLanguageEntry(stat.Name) : LanguageContext.GetServerLanguageEntry(stat.Name);

            // The first line has no leading newline and each later line starts with one. For
            // example, two stats give "sign name", a newline, then "sign name".
            if (string.IsNullOrEmpty(statChangeString))
                statChangeString = sign + " " + translation;
            else
                statChangeString += "\n" + sign + " " + translation;
        }

        statChanges.text = statChangeString;
    }

    void ExpandButtonOnClick()
    {
        if (description.gameObject.activeSelf)
            ElementResize(collapsedButtonAngle, false);
        else
            ElementResize(expandedButtonAngle, true);
    }

    void ElementResize(int buttonAngle, bool showDescription)
    {
        var childRect = expandArrow.gameObject.GetComponent<RectTransform>();
        childRect.eulerAngles = new Vector3(0, 0, buttonAngle);
        description.gameObject.SetActive(showDescription);
        // Stat lines are hidden and shown together with the description.
        statChanges.gameObject.SetActive(showDescription);
    }
}
