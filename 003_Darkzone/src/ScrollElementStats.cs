/*
 * Holds the two text fields of a stat row: its label and its value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementStats : MonoBehaviour
{
	public Text stat;
	public Text value;
}
