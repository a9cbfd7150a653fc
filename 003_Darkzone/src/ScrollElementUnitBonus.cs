/*
 * Holds the label and value Text fields for one scroll row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementUnitBonus : MonoBehaviour
{
	public Text label;
	public Text value;
}
