/*
 * Modal consent panel that the player must accept before going on. Toggling the checkbox flips
 * agreed and, from that, the checkbox sprite, the accept button's interactability, its sprite and
 * its label colour. The terms and privacy buttons open URLs taken from the version response kept
 * by the loading manager. Accepting records consent through the consent provider and closes the
 * activity, and the panel blocks input and refuses manual closing until then.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading.Response;
using BelsaNex.ClientUnity.Localization;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace BelsaNex.ONE
{
    public class LegalConsentPanel : WindowPanel
    {
        [UsedImplicitly] public Image checkBoxImage;

        [UsedImplicitly] public Button acceptButton;
        [UsedImplicitly] public Image acceptButtonImage;

        [UsedImplicitly] public Sprite checkBoxOn;
        [UsedImplicitly] public Sprite checkBoxOff;

        [UsedImplicitly] public Sprite defaultButtonImage;
        [UsedImplicitly] public Sprite disabledButtonImage;

        /// <summary>
        /// Starts false, so the first toggle turns agreement on.
        /// </summary>
        private bool agreed;

        #region User Interaction

        [UsedImplicitly]
        public void OnCheckBoxToggle()
        {
            // Each call flips the state, so two clicks return to the previous state.
            agreed = !agreed;

            checkBoxImage.sprite = agreed ? checkBoxOn : checkBoxOff;

            // The accept button is usable only while agreed is true.
            acceptButton.interactable = agreed;

            if (agreed)
            {
                acceptButtonImage.sprite = defaultButtonImage;

                // The label is looked up on each toggle; a button without a child Text just keeps
                // its colour.
                Text buttonText = acceptButton.GetComponentInChildren<Text>();
                if (buttonText != null)
                {
                    buttonText.color = Color.white;
                }
            }
            else
            {
                acceptButtonImage.sprite = disabledButtonImage;

                Text buttonText = acceptButton.GetComponentInChildren<Text>();
                if (buttonText != null)
                {
                    buttonText.color = TextUtils.inactiveColor;
                }
            }
        }

        [UsedImplicitly]
        public void OnTermsOfUseClicked()
        {
            ClientUnity.Loading.LoadingManager mgr = GameManager.Instance.GetGameSession().GetLoadingManager();
            ClientUnity.Loading.LoadingStateData stateData = mgr.GetLoadingStateData();

            HttpVersionResponse response = stateData.GetVersionResponse();
            // When the version response or its URL is missing, the click does nothing.
            if (response != null)
            {
                if (response.termsUrl != null)
                {
                    Application.OpenURL(response.termsUrl);
                }
            }
        }

        [UsedImplicitly]
        public void OnPrivacyPolicyClicked()
        {
            ClientUnity.Loading.LoadingManager mgr = GameManager.Instance.GetGameSession().GetLoadingManager();
            ClientUnity.Loading.LoadingStateData stateData = mgr.GetLoadingStateData();

            HttpVersionResponse response = stateData.GetVersionResponse();
            if (response != null)
            {
                if (response.privacyUrl != null)
                {
                    Application.OpenURL(response.privacyUrl);
                }
            }
        }

        [UsedImplicitly]
        public void OnAcceptClicked()
        {
            // The cast assumes the registered consent provider is a MeltaTroConsentProvider; any
            // other provider throws here.
            MeltaTroConsentProvider provider = (MeltaTroConsentProvider) GameManager.Instance.GetLegalConsentProvider();
            // Consent is stored and LegalConsentProvided raised before the panel closes.
            provider.OnConsentGranted();

            BelsaNex.ClientUnity.Activity.ActivityManager.Close();
        }

        /// <summary>
        /// The back action cannot dismiss the panel, so accepting is the only way out.
        /// </summary>
        public override bool PreventManualClose()
        {
            // Prevent back as we need the user to agree to this
            return true;
        }

        public override bool BlockInput()
        {
            return true;
        }

        #endregion
    }
}
