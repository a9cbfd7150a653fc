/*
 * Holds six wonder-related prefabs and offers only the prefab-based calls, so callers pass one of
 * these fields to GetObject, HasInstance or ReleaseObject. A private PanelFactory, created on
 * first use, keeps one instance per prefab.
 */
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

namespace Assets.Scripts.UI.PanelFactory
{
    public class WonderPanels : MonoBehaviour, IPanelFactory
    {
        /// <summary>
        /// No lookup by type exists here; a caller reaches a panel by passing its field as the
        /// prefab.
        /// </summary>
        public GameObject contestedWonderPanel;
        public GameObject securedWonderPanel;
        public GameObject controlledWonderPanel;
        public GameObject titleApplicationPanel;
        public GameObject wonderStateInfoPanel;
        public GameObject defenderOfMeltaTroInfoPanel;
 
        private PanelFactory panelFactory;

        private void EnsurePanelFactory()
        {
            if (panelFactory == null)
            {
                panelFactory = new PanelFactory();
            }
        }

        public GameObject GetObject(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.GetObject(prefab);
        }

        public void ReleaseObject(GameObject prefab)
        {
            EnsurePanelFactory();
            panelFactory.ReleaseObject(prefab);
        }

        public bool HasInstance(GameObject prefab)
        {
            EnsurePanelFactory();
            return panelFactory.HasInstance(prefab);
        }

    }
}
