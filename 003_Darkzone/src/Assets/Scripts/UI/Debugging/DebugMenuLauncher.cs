using UnityEngine;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.UI;
using Assets.Scripts.UI.Debugging;

namespace Assets.Scripts.UI.Debugging
{
    /// <summary>
    /// Scene component that holds the debug menu prefab reference.
    /// </summary>
    public class DebugMenuLauncher: MonoBehaviour
    {
        public DebugMenu debugMenuPrefab;
        DebugMenu window;

        public void ShowDebugMenu()
        {
        }
    }
}
