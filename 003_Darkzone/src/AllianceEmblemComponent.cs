/*
 * One emblem cell in a picker. Selection resizes the cell to 130 by 130 units, or 120 when not
 * selected, and shows its corner marks. Being the current emblem shows a tick and a dim overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllianceEmblemComponent : MonoBehaviour
{
    public Image emblem;
    public Image selectionCorners;
    public Image currentEmblemTick;
    public Image currentEmblemDim;
    public Button selectionButton;

    void OnEnable()
    {
    }

    public void MakeSelected(bool selected)
    {
        if ( selected )
        {
            // The size is set absolutely in both branches, so repeated calls never compound
            // growth.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 130.0f, 130f );
        }
        else
        {
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2( 120.0f, 120f );
        }

        selectionCorners.enabled = selected;
    }

    public void MakeCurrent(bool current)
    {
        currentEmblemTick.enabled = current;
        currentEmblemDim.enabled = current;
    }
}
