/*
 * Holds one stat row's label, gain and total texts; Init writes the gain with a leading plus, then
 * the total.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Data;



public class HeroLevelUpStatComponent : MonoBehaviour
{
    public Text label;

    public Text increase;
    public Text total;

    public void Init(long increaseValue, long totalValue)
    {
        increase.text = "+" + increaseValue;
        total.text = totalValue.ToString();
    }
}
