/*
 * Legal-consent provider that records consent as the presence of a PlayerPrefs key. RequestConsent
 * instantiates the consent panel under the active scene's canvas and shows it; that panel's accept
 * button calls OnConsentGranted, which stores the key and raises LegalConsentProvided.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Loading;
using BelsaNex.ClientUnity.Scene;

namespace BelsaNex.ONE
{
    public class MeltaTroConsentProvider : MonoBehaviour, ILegalConsentProvider
    {
        private const string consentKey = "ONE_ConsentProvided";

        [Header("Prefab")]
        public LegalConsentPanel panelPrefab;

        #region ILegalConsentProvider Implementation

        [UsedImplicitly] public event Action LegalConsentProvided;

        public bool HasLegalConsent()
        {
            // Only the key's presence counts; the stored value is never read.
            return PlayerPrefs.HasKey(consentKey);
        }

        public void RevokeConsent()
        {
            PlayerPrefs.DeleteKey(consentKey);
        }

        public void RequestConsent()
        {
            // The cast throws if the active scene is not a BasicScene.
            BasicScene activeScene = (BasicScene)GameManager.Instance.GetSceneManager().GetScene();
            LegalConsentPanel consentPanel = Instantiate(panelPrefab, activeScene.GetCanvas().transform);

            ActivityManager.Show(consentPanel);
        }

        public void OnConsentGranted()
        {
            PlayerPrefs.SetInt(consentKey, 1);

            // The null check skips the call when nobody subscribed, which would otherwise throw.
            if (LegalConsentProvided != null)
            {
                LegalConsentProvided();
            }
        }

        #endregion
    }
}
