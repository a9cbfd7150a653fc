/*
 * Fills a shop bundle entry with one row for each contained item, after the base shop entry setup
 * runs, and alternates the rows between two lists so the contents form two columns.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ScrollElementBundlesShop : ScrollElementShop
{
    public GameObject contentsListA;
    public GameObject contentsListB;
    public GameObject chestContentsComponent;

    public override void Init(Item item)
    {
        base.Init(item);
        HandleContents(item);
    }

    private void HandleContents(Item item)
    {
        var contents = item.contains;
        for (int i = 0; i < contents.Count; i++)
        {
            GameObject listToAddTo = null;
            // Index 0 is even, so the first item goes to list B. Three items put two in B and one
            // in A.
            if (IsOdd(i))
            {
                listToAddTo = contentsListA;
            }
            else
            {
                listToAddTo = contentsListB;
            }
            var g = UnityUtils.Instantiate2D(chestContentsComponent, listToAddTo, Vector3.one);
            g.GetComponent<ListElementChestContents>().Init(contents[i]);
        }
    }
    
    private bool IsOdd(int i) {
        return !(i % 2 == 0);
    }
}
