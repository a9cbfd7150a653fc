/*
 * Unity component that, when it wakes, replaces a Text component's content with its GUI
 * translation, keyed by translateName. If the entry is missing because the client language has not
 * loaded yet, it subscribes to ReloadLanguage and fills in the text later. Init derives the key
 * and default value from the current text.
 */
using System;
using BelsaNex.ClientFramework.Log;
using UnityEngine;
using UnityEngine.UI;

namespace BelsaNex.ClientUnity.Localization.Translate
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Text))]
    [DisallowMultipleComponent]
    public class TranslateScript : BaseTranslateScript
    {
        public Text textComponent;

        public TranslationEntry translateName = new TranslationEntry(string.Empty, TranslateAttribute.TodoText);

        public override TranslationEntry TranslateName
        {
            get => translateName;
        }

        public void Awake()
        {
            // Skips when the component is disabled, has no Text component or has an empty key. A
            // missing entry only logs a warning once a client language is loaded.
            if (textComponent == null || !enabled)
            {
                return;
            }

            if (translateName == null || translateName.name.Equals(string.Empty) || textComponent.text == null)
            {
                return;
            }

            var translatedText = LanguageContext.GetGuiLanguageEntry(translateName.name);

            if (translatedText == null)
            {
                if (!LanguageContext.Instance.HasClientLanguageLoaded())
                {
                    LanguageContext.Instance.ReloadLanguage += OnReloadLanguage;
                    awaitLanguageReload = true;
                }
                else
                    FrameworkLogger.Warning("Unable to find script language entry for [" + translateName.name + "]: " + translatedText);

                return;
            }

            textComponent.text = translatedText;
        }

        public override void Init()
        {
            if (textComponent == null)
            {
                textComponent = GetComponent<Text>();
            }

            if (textComponent == null)
            {
                Debug.LogWarning("No text component attached.");
                return;
            }

            // The original text is kept as the fallback default value.
            translateName.defaultValue = textComponent.text;

            // Example: text that converts to a 70-character tag on an object whose name converts
            // to a non-empty tag other than "text" gets that name tag as its key. Otherwise the
            // key is the first 50 characters of the text's tag.
            var conc = LanguageUtils.ConvertToLanguageTag(textComponent.text);
            if (conc.Length > 50)
            {
                //Too Long name, let's try going to the root of object.
                var objName = LanguageUtils.ConvertToLanguageTag(textComponent.gameObject.name);

                if (!string.IsNullOrEmpty(objName) && !objName.Equals("text"))
                {
                    conc = objName;
                }
                else
                {
                    conc = conc.Substring(0, 50);
                }
            }

            translateName.name = conc;
        }

        /// <summary>
        /// Leaves the text unchanged when the reloaded language still has no entry.
        /// </summary>
        protected override void OnReloadLanguage(object sender, EventArgs e)
        {
            var translatedText = LanguageContext.GetGuiLanguageEntry(translateName.name);

            if (translatedText != null)
            {
                textComponent.text = translatedText;
            }
        }
    }
}
