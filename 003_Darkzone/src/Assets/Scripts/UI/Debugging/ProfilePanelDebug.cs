/*
 * Debug panel for switching between stored player server profiles and server environments. On
 * enable it loads the shared PlayerServerProfileManager and adds the current player if the manager
 * holds no profiles. It then draws one PlayerServerProfileElement per profile under
 * contentTransform, and redraws the whole list on every ProfilesChanged event until it is
 * disabled. Buttons add the current player, open ProfileAddPanelDebug, or create a random-key
 * profile; that profile can be loaded by switching the login key and device UID and then forcing a
 * desync.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Utils;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.UI;
using BelsaNex.ClientFramework.Net.Common;
using MeltaTro.UI;
using MeltaTro.Data;
using Facebook.Unity;

namespace Assets.Scripts.UI.Debugging
{
    public class ProfilePanelDebug : WindowPanel
    {
        public Transform contentTransform;
        public PlayerServerProfileElement profilePrefab;
        public ProfileAddPanelDebug addPanelPrefab;
        public Button currentPlayerButton;
        public Dropdown serverSelect;

        private List<PlayerServerProfileElement> elements;

        public ProfilePanelDebug()
        {
            elements = new List<PlayerServerProfileElement>();
        }

        public void OnEnable()
        {
            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            manager.Load();
            List<PlayerServerProfile> profiles = manager.GetProfiles();
            // The profile is added before the ProfilesChanged subscription below, so the explicit
            // RefreshElements call is what draws it.
            if (profiles.Count == 0)
            {
                AddCurrentPlayerProfile();
            }

            RefreshElements();
            manager.ProfilesChanged += OnProfileChange;

            // The dropdown index is read here as ServerType's numeric value and cast back in
            // OnServerChange, so the option order must follow that enum.
            serverSelect.value = (int)GameInformation.Get().GetServerEnvironment().GetServerType();
        }

        public void OnDisable()
        {
            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            // Unsubscribing stops a hidden panel from rebuilding rows; the rows are destroyed as
            // well, and OnEnable rebuilds them.
            manager.ProfilesChanged -= OnProfileChange;
            ClearElements();
        }

        private void OnProfileChange(System.Object sender, System.EventArgs e)
        {
            RefreshElements();
        }

        public void OnServerChange()
        {
            // Index values other than DEV, STAGING and LIVE fall through and leave the environment
            // unchanged.
            switch ((ServerType)serverSelect.value)
            {
                case ServerType.DEV:
                    GameInformation.Get().SetServerEnvironment(MeltaTroServerEnvironment.Dev());
                    break;
                case ServerType.STAGING:
                    GameInformation.Get().SetServerEnvironment(MeltaTroServerEnvironment.Staging());
                    break;
                case ServerType.LIVE:
                    GameInformation.Get().SetServerEnvironment(MeltaTroServerEnvironment.Live());
                    break;
            }
        }

        private void ClearElements()
        {
            for (int i = 0; i < elements.Count; i++)
            {
                PlayerServerProfileElement element = elements[i];
                Destroy(element.gameObject);
            }
            elements.Clear();
        }

        private void RefreshElements()
        {
            // Rebuilds from scratch: every old row is destroyed, then one new row is spawned per
            // profile in GetProfiles order.
            ClearElements();

            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            List<PlayerServerProfile> profiles = manager.GetProfiles();

            GameInformation gameInformation = GameInformation.Get();
            if (gameInformation != null)
            {
                // The add-current-player button is disabled once a profile with this config key
                // and device UID exists; if GameInformation is null, the button keeps its state.
                currentPlayerButton.interactable = !manager.ContainsProfile(GameManager.Instance.ConfigFile.Key, gameInformation.DeviceUID);
            }

            foreach (PlayerServerProfile profile in profiles)
            {
                SpawnElement(profile);
            }
        }

        private PlayerServerProfileElement SpawnElement(PlayerServerProfile profile)
        {
            // Each row receives this panel and is tracked in elements so that ClearElements can
            // destroy it.
            PlayerServerProfileElement element = UnityUtils.InstantiateFromPrefab(profilePrefab, contentTransform);
            element.SetPlayerProfile(profile, this);
            elements.Add(element);
            return element;
        }

        public void AddProfileClick()
        {
            ProfileAddPanelDebug panel = Instantiate(addPanelPrefab);
            // Parented beside this panel and moved last so it draws on top; local position and
            // scale are reset because SetParent keeps the world transform.
            panel.transform.SetParent(transform.parent);
            panel.transform.SetAsLastSibling();
            panel.transform.localPosition = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            panel.gameObject.SetActive(true);
        }

        public void AddCurrentPlayerClick()
        {
            AddCurrentPlayerProfile();
        }

        private void AddCurrentPlayerProfile()
        {
            Player player = Player.GetCurrentPlayer();
            // With no current player, nothing is added or saved.
            if (player != null)
            {
                PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
                manager.AddProfile(new PlayerServerProfile(player.Name, GameManager.Instance.ConfigFile.Key, GameInformation.Get().DeviceUID));
                manager.Save();
            }
        }

        public void AddNewPlayerProfile()
        {
            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            // The profile reuses this device's UID but gets a random login key, and it is saved
            // before the prompt, so it stays even if the user cancels.
            PlayerServerProfile profile = new PlayerServerProfile("New Player", CommonTextUtils.GenerateRandomKey(), GameInformation.Get().DeviceUID);
            manager.AddProfile(profile);
            manager.Save();

            // Ask if the player wants to switch to it.
            NotificationBox msgbox = NotificationBox.Show("Load Player", "Do you want to load this new player profile? This will reload the game.", NotificationStyle.Attention, NotificationBoxDisplayType.K_OK_CANCEL, new NotificationButtonStyle[] { NotificationButtonStyle.DefaultButtonCancel, NotificationButtonStyle.DefaultButtonOk });
            msgbox.ResultEvent += delegate(AbstractNotificationBox messageBox, NotificationBoxResult result)
            {
                if (result == NotificationBoxResult.K_OK)
                {
                    GameInformation gameInformation = GameInformation.Get();
                    // The login key and device UID are switched to the new profile before
                    // ThrowDesync runs, so whatever follows the desync sees that identity; Cancel
                    // leaves both unchanged.
                    gameInformation.LoginKey = profile.GetKey();
                    gameInformation.DeviceUID = profile.GetHardwareId();
                    GameManager.GetNetworkHandlerHelper().ThrowDesync(Error.CLIENT_SIMULATION, true);
                }
            };
        }

        public void SaveProfiles()
        {
            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();
            manager.Save();
        }

        public void CloseClick()
        {
            ActivityManager.Close(false);

            // The GameObject is deactivated only if it is still active after the activity closes,
            // which also runs OnDisable.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        public override bool BlockInput()
        {
            // Both overrides answer WindowPanel's BlockInput and DisableBlur queries with a
            // constant true.
            return true;
        }

        public override bool DisableBlur()
        {
            return true;
        }
    }
}
