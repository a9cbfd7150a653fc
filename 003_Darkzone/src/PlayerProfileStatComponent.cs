/*
 * Shows one profile statistic as a name and value pair, both set as given by Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileStatComponent : MonoBehaviour
{
    public Text statName;
    public Text statValue;

    public void Init(string statName, string statValue)
    {
        this.statName.text = statName;
        this.statValue.text = statValue;
    }
}
