/*
 * Lists the scouting research levels 0 to 10 with their descriptions and scrolls to the player's
 * current level. On the first enable it builds one row per level from the prefab under scrollView,
 * alternates the background colors and marks the row for the current level. Later enables reuse
 * those rows. Each enable then starts a coroutine that sets the scroll position at the end of the
 * frame.
 */
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoutingExtendedInfoPanel : WindowPanel
{
    /// <summary>
    /// The loop is inclusive, so this produces 11 rows (levels 0 to 10).
    /// </summary>
    private static int numberOfScoutingLevels = 10;
    
    public GameObject scrollingElement;
    
    public RectTransform scrollView;
    public ScrollRect scrollRect;

    private List<GameObject> scrollElements;
    
    private void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        Research research = player.GetResearch().Get(EnumUtils.GetResearchSubtype(ResearchType.offensive_scouting));

        int researchLevel = 0;
        if(research != null)
        {
            researchLevel = research.GetLevel();
        }

        // The rows and the current-level marker are built only once, so a level gained later does
        // not move the marker.
        if(scrollElements == null)
        {
            bool alternateColor = true;
			
            scrollElements = new List<GameObject>();

            for(int i = 0; i <= numberOfScoutingLevels; i++)
            {
                var scrollElement = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
                var element = scrollElement.GetComponent<ScrollElement>();

                scrollElements.Add(scrollElement);

                SetBackgroundColor(scrollElement, alternateColor);
                alternateColor = !alternateColor;

                element.levelField.text = i.ToString();

                element.dataFields[0].text = ResearchLevelDescriptionsScouting.GetLevelDescription(i);

                if(element.atLevelImage != null)
                {
                    if(research != null && research.GetLevel() == i)
                    {
                        element.atLevelImage.gameObject.SetActive(true);
                    }
                }
            }
        }

		StartCoroutine( SnapScrollRect(researchLevel) );
    }

	IEnumerator SnapScrollRect(int level)
	{
        // The wait runs the position change after this frame's layout of any new rows.
        yield return UnityUtils.WaitEndOfFrame;

		if(scrollRect != null)
		{
			if(level > 1)
			{
				// Level 4 gives y = 0.6, while levels 0 and 1 snap to the top (1). The divisor is
				// fixed at 10 rather than taken from numberOfScoutingLevels.
				float perc = level / 10f;
				Vector2 normalized = new Vector2();
				normalized.y = 1-perc;
				scrollRect.normalizedPosition = normalized;
			}
			else
			{
				scrollRect.normalizedPosition = Vector2.one;
			}
		}
	}
	
    /// <summary>
    /// Set the background color of the element
    /// </summary>
    /// <param name="gameObject"></param>
    private void SetBackgroundColor(GameObject gameObject, bool alternateColor)
    {
        gameObject.GetComponent<Image>().color = alternateColor ? TextUtils.evenColor : TextUtils.oddColor;
    }

    public override bool BlockInput()
    {
        // While this window is open it reports that it blocks input.
        return true;
    }
}
