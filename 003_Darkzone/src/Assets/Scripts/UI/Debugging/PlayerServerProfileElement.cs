/*
 * UI row for one saved debug profile, filled by SetPlayerProfile with the profile and the
 * ProfilePanelDebug that owns the row. Editing and removing act at once, while making a profile
 * default or loading it first asks for confirmation through a NotificationBox whose ResultEvent
 * acts only on Ok. Making a profile default writes its key and hardware id into the saved config
 * file. Loading it puts them into GameInformation and forces a client-simulation desync on the
 * network handler.
 */
using BelsaNex.ClientUnity.Config.Client;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.UI;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Debugging
{
    public class PlayerServerProfileElement : MonoBehaviour
    {
        public Text nameText;
        public Text keyText;
        public Text hardwareText;
        public Button loadButton;

        private PlayerServerProfile profile;
        private ProfilePanelDebug parentPanel;

        public PlayerServerProfile GetProfile()
        {
            return profile;
        }

        /// <summary>
        /// SetPlayerProfile must run before any button handler, since every handler reads profile
        /// or parentPanel.
        /// </summary>
        public void SetPlayerProfile(PlayerServerProfile profile, ProfilePanelDebug parentPanel)
        {
            this.profile = profile;
            this.parentPanel = parentPanel;
            nameText.text = profile.GetName();
            keyText.text = profile.GetKey();
            hardwareText.text = profile.GetHardwareId();
        }

        public void SetDefaultProfile()
        {
            NotificationBox nb = NotificationBox.Show("Default Player", "Are you sure you want to make this player profile the default player?", NotificationStyle.Attention,
            NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonCancel,
            NotificationButtonStyle.DefaultButtonOk);
            nb.ResultEvent += MakeDefaultProfile;
        }

        private void MakeDefaultProfile(AbstractNotificationBox messageBox, NotificationBoxResult result)
        {
            if (result == NotificationBoxResult.Ok)
            {
                var configFile = GameManager.Instance.ConfigFile;
                // Only hwid and key go into the config; the profile name is not stored there.
                configFile.Hwid = profile.GetHardwareId();
                configFile.Key = profile.GetKey();

                string configPath = GameInformation.Get().GetDataStorePath(ConfigFile.ConfigFileName);
                ConfigFile.Save(configFile, configPath);
            }
        }

        public void LoadProfile()
        {
            NotificationBox nb = NotificationBox.Show("Load Player", "Are you sure you want to load this player profile? This will reload the game.", NotificationStyle.Attention,
                NotificationBoxDisplayType.Default, NotificationButtonStyle.DefaultButtonCancel,
                NotificationButtonStyle.DefaultButtonOk);
            nb.ResultEvent += LoadProfileAndRestart;
        }

        private void LoadProfileAndRestart(AbstractNotificationBox messageBox, NotificationBoxResult result)
        {
            if (result == NotificationBoxResult.Ok)
            {
                var gameInfo = GameInformation.Get();
                gameInfo.LoginKey = profile.GetKey();
                // Both values are set before the desync is thrown, so the new key and device id
                // are already in place when it is handled.
                gameInfo.DeviceUID = profile.GetHardwareId();
                GameManager.GetNetworkHandlerHelper().ThrowDesync(BelsaNex.ClientFramework.Net.Common.Error.CLIENT_SIMULATION, true);
            }
        }

        public void EditProfile()
        {
            ProfileAddPanelDebug add = Instantiate(parentPanel.addPanelPrefab);
            // The editor is parented next to the owning panel rather than inside it, and moved to
            // last sibling so it draws on top. Its position is reset to zero and its scale to one,
            // because SetParent keeps the world transform by default.
            add.transform.SetParent(parentPanel.transform.parent);
            add.transform.SetAsLastSibling();
            add.transform.localPosition = Vector3.zero;
            add.transform.localScale = Vector3.one;
            add.Set(profile);
            add.gameObject.SetActive(true);
        }

        public void RemoveProfile()
        {
            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            manager.RemoveProfile(profile);
            // The file is saved even when Remove found nothing, but ProfilesChanged is raised only
            // when the profile was actually removed.
            manager.Save();
        }
    }
}
