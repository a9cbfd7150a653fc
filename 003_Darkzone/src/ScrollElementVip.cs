/*
 * Holds two UI text fields for one stat's name and value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementVip : MonoBehaviour {

	public Text statName;
	public Text statValue;
}
