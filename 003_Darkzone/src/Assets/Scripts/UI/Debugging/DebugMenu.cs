/*
 * Root debug menu that opens the profile, network-history, realm and connection debug panels from
 * its buttons. Each sub-panel is cloned from its prefab at most once, under the current scene's
 * canvas, and the clone is cached in a private field so that reopening reuses it. Window panels
 * are handed to ActivityManager to be shown, while the realm panel is only created. The network
 * history panel opens only when a NetworkSessionRecorder is running, and DebugMenuLauncher starts
 * one in Awake.
 */
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Net.Session;
using BelsaNex.ClientUnity.Scene;
using MeltaTro.UI;
using Assets.Scripts.UI.Debugging;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.UI;
using UnityEngine.UI;
using LitJson;

namespace Assets.Scripts.UI.Debugging
{
    public class DebugMenu : WindowPanel
    {
        /// <summary>
        /// Prefabs set in the inspector; each is cloned the first time its panel is opened.
        /// </summary>
        public ProfilePanelDebug profilePanelPrefab;
        public RealmDebugPanel realmPanelPrefab;
        public NetworkPanelDebug networkPanelPrefab;
        public ConnectionDebug connectionPanelPrefab;

        /// <summary>
        /// Cached instances stay null until first opened. They are reassigned from ShowWindow or
        /// ShowPanel, which return null when no scene exists.
        /// </summary>
        private ProfilePanelDebug profilePanelInstance;
        private RealmDebugPanel realmPanelInstance;
        private NetworkPanelDebug networkPanelInstance;
        private ConnectionDebug connectionPanelInstance;

        public void Close()
        {
            ActivityManager.Close(false);
        }

        public void OpenProfilePanel()
        {
            profilePanelInstance = ShowWindow<ProfilePanelDebug>(profilePanelPrefab, profilePanelInstance);
        }

        public void OpenNetworkHistoryPanel()
        {
            NetworkSessionRecorder networkSessionRecorder = NetworkSessionRecorder.Instance();
            // NetworkPanelDebug reads the recorder in OnEnable without its own null check, so the
            // panel is shown only after a recorder exists.
            if (networkSessionRecorder == null) {
                NotificationBox.Show("Network Recorder", "No network recorder active");
                return;
            }

            networkPanelInstance = ShowWindow<NetworkPanelDebug>(networkPanelPrefab, networkPanelInstance);
        }

        public void OpenRealmDebugPanel()
        {
            realmPanelInstance = ShowPanel(realmPanelPrefab, realmPanelInstance);
        }

        public void OpenConnectionDebugPanel()
        {
            connectionPanelInstance = ShowWindow<ConnectionDebug>(connectionPanelPrefab, connectionPanelInstance);
        }

        /// <summary>
        /// Uses the same lookup as ShowWindow, but the realm panel is returned without
        /// ActivityManager.Show, so it appears only by being created.
        /// </summary>
        private RealmDebugPanel ShowPanel(RealmDebugPanel prefab, RealmDebugPanel instance)
        {
            GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
            BasicScene scene = (BasicScene) sceneManager.GetScene();
            if (scene != null)
            {
                if (instance == null)
                {
                    instance = UnityUtils.InstantiateFromPrefab(prefab, scene.GetCanvas().transform);
                }
                return instance;
            }
            return null;
        }
   
        /// <summary>
        /// Returns the cached instance, or a new one parented to the scene canvas, and shows it
        /// through ActivityManager. With no scene it returns null, which the caller stores,
        /// dropping its earlier reference.
        /// </summary>
        private T ShowWindow<T>(T prefab, T instance) where T : WindowPanel
        {
            GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
            BasicScene scene = (BasicScene) sceneManager.GetScene();
            if (scene != null)
            {
                if (instance == null)
                {
                    instance = UnityUtils.InstantiateFromPrefab(prefab, scene.GetCanvas().transform);
                }
                ActivityManager.Show(instance, false);
                return instance;
            }
            return null;
        }

        public override bool BlockInput()
        {
            return false;
        }

        public override bool DisableBlur()
        {
            return true;
        }
    }
}
