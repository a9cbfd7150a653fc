/*
 * Form for creating a debug profile or, once Set has been called, editing an existing one.
 * AddClick checks the name and key and fills in the hardware id. It then writes the result into
 * the shared PlayerServerProfileManager, saves the file and closes the form.
 */
using UnityEngine;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Activity;
using MeltaTro.UI;

namespace Assets.Scripts.UI.Debugging
{
    public class ProfileAddPanelDebug: WindowPanel
    {
        public InputField nameText;
        public InputField keyText;
        public InputField hardwareText;

        public Button addButton;

        private PlayerServerProfile editProfile;

        public void AddClick()
        {
            if (string.IsNullOrEmpty(nameText.text))
            {
                NotificationBox.Show("Invalid Name", "This name is not valid");
                return;
            }

            if (string.IsNullOrEmpty(keyText.text))
            {
                NotificationBox.Show("Invalid Key", "This key is not valid");
                return;
            }

            PlayerServerProfileManager manager = PlayerServerProfileManager.Get();

            // A blank hardware field falls back to the device UID, so editing a profile whose hwid
            // was null stores the current device's id.
            string hwid = (hardwareText.text != null && hardwareText.text.Length > 0) ? hardwareText.text : GameInformation.Get().DeviceUID;
            if (editProfile != null)
            {
                // Editing changes the profile in place, so no duplicate check runs and
                // ProfilesChanged is not raised.
                editProfile.SetName(nameText.text);
                editProfile.SetKey(keyText.text);
                editProfile.SetHardwareId(hwid);
            }
            else
            {
                PlayerServerProfile playerProfile = new PlayerServerProfile(nameText.text, keyText.text, hwid);
                manager.AddProfile(playerProfile);
            }

            manager.Save();
            Close();
        }

        public void Set(PlayerServerProfile profile)
        {
            // Once set, the panel stays in edit mode for the life of this instance.
            editProfile = profile;
            nameText.text = profile.GetName();
            keyText.text = profile.GetKey();
            hardwareText.text = profile.GetHardwareId();
        }

        public void CloseClick()
        {
            Close();
        }

        private void Close()
        {
            ActivityManager.Back(false);
            // ActivityManager.Back runs first; the object is then deactivated if it is still
            // active.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        public override bool BlockInput()
        {
            return true;
        }

        public override bool DisableBlur()
        {
            return true;
        }
    }
}
