/*
 * Lays out scouted stats two to a row. Init opens a new container on every even index and puts one
 * ScoutingReportStatComponent in it per stat. Rows are only removed in OnDisable, which relies on
 * the window disabling this panel before each Init, as ScoutingReportPanel.ResetPanels does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class ScoutingReportStatsPanel : MonoBehaviour
{
    public GameObject statsHeader;
    public RectTransform statsListTransform;
    public GameObject statsContainerComponent;
    public GameObject statsComponent;

    /// <summary>
    /// Holds only the row containers; each stat component is a child of one, so destroying the
    /// containers removes the stats too.
    /// </summary>
    private List<GameObject> scrollList = new List<GameObject>();

    public void Init( List<Stat> stats ){
        GameObject curContainer = null;

        for( int i = 0; i < stats.Count; i++ ){
            // Even indices start a new row, so 5 stats give rows at i = 0, 2 and 4, and the last
            // row holds one stat. The first pass always creates a container, so curContainer is
            // never null when used.
            if( i % 2 == 0 ){
                curContainer = AddContainerComponent();
            }
            AddStatComponent( curContainer, stats[ i ] );
        }
    }

    private GameObject AddContainerComponent(){
        GameObject newComponent = GameObject.Instantiate( statsContainerComponent );
        newComponent.transform.SetParent( statsListTransform );
        newComponent.transform.localScale = Vector3.one;
        scrollList.Add( newComponent );
        return newComponent;
    }

    private void AddStatComponent( GameObject containerComponent, Stat stat ){
        GameObject newComponent = GameObject.Instantiate( statsComponent );
        newComponent.transform.SetParent( containerComponent.GetComponent<RectTransform>() );
        newComponent.transform.localScale = Vector3.one;

        ScoutingReportStatComponent statComponent = newComponent.GetComponent<ScoutingReportStatComponent>();
        statComponent.Init( stat );
    }

    void OnEnable(){
        statsHeader.gameObject.SetActive( true );
    }

    void OnDisable(){
        statsHeader.gameObject.SetActive( false );
        // Clearing here instead of in Init means the old rows disappear whenever the window hides
        // this panel.
        Clear();
    }

    private void Clear(){
        foreach( GameObject unit in scrollList ){
            GameObject.Destroy( unit );
        }
        scrollList.Clear();
    }
}
