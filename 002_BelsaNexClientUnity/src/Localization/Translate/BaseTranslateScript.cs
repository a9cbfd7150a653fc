using System;
using UnityEngine;

namespace BelsaNex.ClientUnity.Localization.Translate
{
    /// <summary>
    /// A component that shows translated text. A subclass that waits for the language to load sets
    /// awaitLanguageReload after subscribing to ReloadLanguage; OnDisable removes that subscription.
    /// </summary>
    public abstract class BaseTranslateScript : MonoBehaviour, ITranslateWriteable
    {
        protected bool awaitLanguageReload;

        public abstract TranslationEntry TranslateName { get; }

        public string SourceName
        {
            get => name;
        }

        /// <summary>
        /// Fills the translation entry from the component's current content.
        /// </summary>
        public abstract void Init();

        protected abstract void OnReloadLanguage(object sender, EventArgs e);

        public virtual void OnDisable()
        {
            if (awaitLanguageReload)
            {
                LanguageContext.Instance.ReloadLanguage -= OnReloadLanguage;
                awaitLanguageReload = false;
            }
        }

        public int CompareTo(ITranslateWriteable other)
        {
            if (other == null)
            {
                return 1;
            }

            return TranslateName == null ? -1 : TranslateName.CompareTo(other.TranslateName);
        }
    }
}
