/*
 * Holds one UI text field that shows a single message line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementVipReach : MonoBehaviour {

	public Text message;
}
