using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RankingPlayerProfileMenu : PlayerProfileMenu
{
    public GameObject rankPanel;
    public Text rankText;

    /// <summary>
    /// The rank is shown as given, with no +1 conversion.
    /// </summary>
    public void Init(int rankValue, Player listPlayer)    
    {
        // Set this right away so that it is not empty
        rankPanel.SetActive(true);
        rankText.text = rankValue.ToString(); 
        
        this.Init(listPlayer);
    }
}
