/*
 * Holds six wonder-related panel prefabs assigned in the inspector and implements IPanelFactory by
 * forwarding GetObject, ReleaseObject and HasInstance to an inner PanelFactory created on first
 * use. There is no type-to-prefab lookup; callers pass one of the public prefab fields themselves.
 */
using Assets.Scripts.UI.PanelFactory;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class WonderPanels : MonoBehaviour, IPanelFactory
    {
        public GameObject contestedWonderPanel;
        public GameObject securedWonderPanel;
        public GameObject controlledWonderPanel;
        public GameObject titleApplicationPanel;
        public GameObject wonderStateInfoPanel;
        public GameObject defenderOfMeltaTroInfoPanel;
        /// <summary>
        /// PanelFactory.PanelFactory names the class of that name inside the
        /// Assets.Scripts.UI.PanelFactory namespace.
        /// </summary>
        private PanelFactory.PanelFactory panelFactory;
        private void EnsurePanelFactory()
        {
            if (panelFactory == null)
            {
                panelFactory = new PanelFactory.PanelFactory();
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
