/*
 * Lists a city's scouted currencies as one instantiated row each, with an icon and a shortened
 * quantity. Init destroys the rows of the previous report before building new ones. The header
 * sits outside this object and is toggled from OnEnable and OnDisable, so it appears and
 * disappears together with the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class ScoutingReportResourcesPanel : MonoBehaviour
{
    public GameObject resourcesHeader;
    public GameObject currencyComponent;
    public RectTransform currencyPanelTransform;

    /// <summary>
    /// Tracks every instantiated row so ClearCurrencies can destroy them on the next Init.
    /// </summary>
    private List<GameObject> currencyList = new List<GameObject>();

    public void Init( List<Currency> currencies ){
        ClearCurrencies();

        foreach( Currency currency in currencies ){
            GameObject newComponent = GameObject.Instantiate( currencyComponent );
            newComponent.transform.SetParent( currencyPanelTransform );
            // SetParent keeps world scale by default, so the local scale is reset to one to match
            // the layout.
            newComponent.transform.localScale = Vector3.one;
            currencyList.Add( newComponent );

            CurrencyRewardPanel rewardPanel = newComponent.GetComponent<CurrencyRewardPanel>();
            rewardPanel.currencyIcon.sprite = ResourceManager.GetCurrencySpriteResource( EnumUtils.GetCurrencySpriteName( currency.Subtype ) );
            rewardPanel.currencyValue.text = TextUtils.DisplayShortenedValue( currency.Quantity );
        }
    }

    private void ClearCurrencies(){
        foreach( GameObject currency in currencyList ){
            GameObject.Destroy( currency );
        }
        currencyList.Clear();
    }

    /// <summary>
    /// The header is a separate object, so it has to follow this panel's active state by hand.
    /// </summary>
    private void OnEnable(){
        resourcesHeader.gameObject.SetActive( true );
    }

    private void OnDisable(){
        resourcesHeader.gameObject.SetActive( false );
    }
}
