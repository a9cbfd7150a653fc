/*
 * Scene component that starts network session recording on Awake and opens the debug menu on
 * request.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Activity.Panel;
using MeltaTro.UI;
using Assets.Scripts.UI.Debugging;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Scene;

namespace Assets.Scripts.UI.Debugging
{
    public class DebugMenuLauncher: MonoBehaviour
    {
        public DebugMenu debugMenuPrefab;
        DebugMenu window;

        public void Awake()
        {
            // Started here so that the recorder exists before DebugMenu offers the network history
            // panel.
            NetworkSessionRecorder.Start(GameClient.GetManager());
        }

        /// <summary>
        /// The menu is made once under the scene's canvas and opened as a new activity.
        /// </summary>
        public void ShowDebugMenu()
        {
            // With no current scene nothing is created or shown. The window field keeps the one
            // instance across calls.
            BasicScene scene = (BasicScene) GameManager.GetSceneManagerHelper().GetScene();
            if (scene == null)
            {
                return;
            }
            if (window == null)
            {
                window = UnityUtils.InstantiateFromPrefab(debugMenuPrefab, scene.GetCanvas().transform);
            }
            ActivityManager.NewActivity(window);
        }
    }
}
