using UnityEngine;
using UnityEngine.UI;

public class LootBoxRewardPanelItemContainer : MonoBehaviour 
{
	// Pointer to the RectTransform for this game object. 
	public RectTransform containerRect;
	public GridLayoutGroup gridLayout; 

	/// <summary>
	/// The container splits its own width into equal columns. For example, a width of 500 with 2
	/// columns and a spacing of 20 gives cells (500 - 20) / 2 = 240 wide.
	/// </summary>
	public void AdjustCellWidth(int numColumns)
	{
		float width = containerRect.rect.width;

		// Account for the padding between each Cell.
		float totalPadding = (numColumns - 1) * gridLayout.spacing.x;

		// Adjust based on the number of columns.
		float newCellWidth = (width - totalPadding) / numColumns;

		gridLayout.cellSize = new Vector2(newCellWidth, gridLayout.cellSize.y);
	}
} 
