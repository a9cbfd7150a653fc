/*
 * Sale screen base that keeps its generated rows in scrollElements and clears that list through
 * UnityUtils when the screen is disabled.
 */
using MeltaTro.Data;
using UnityEngine;

namespace Scripts.Sales
{
    public class FullScreenBaseScrollListSale : FullScreenBaseSale
    {
        protected System.Collections.Generic.List<GameObject> scrollElements = new System.Collections.Generic.List<GameObject>();

        protected override void CleanupOnDisable()
        {
            UnityUtils.ClearGameObjectList(scrollElements);
        }
    }
}
