/*
 * Unity component that translates a Dropdown's option labels and its caption, using translateNames
 * as a list that matches dropdown.options by index. When an entry is missing because the client
 * language has not loaded, it subscribes once to ReloadLanguage. The reload handler translates
 * every option and the caption again, then unsubscribes. Instances are also ordered and compared
 * by their entry lists.
 */
using System;
using BelsaNex.ClientFramework.Log;
using UnityEngine;
using UnityEngine.UI;

namespace BelsaNex.ClientUnity.Localization.Translate
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Dropdown))]
    [DisallowMultipleComponent]
    public class TranslateScriptDropdown : MonoBehaviour, IComparable<TranslateScriptDropdown>
    {
        private const int maxCharacters = 50;

        public Dropdown dropdown;
        /// <summary>
        /// Must have an entry at every option index and at the index held in dropdown.value, or the
        /// lookups throw.
        /// </summary>
        public TranslationEntry[] translateNames;
        /// <summary>
        /// Keeps the option and caption passes from subscribing to ReloadLanguage more than once.
        /// </summary>
        private bool awaitLanguageReload;

        /// <summary>
        /// Reads the option count once and passes each option with its index, which the handlers
        /// use to pick the matching entry in translateNames.
        /// </summary>
        private void ForEachOption(OptionHandler optionFunc)
        {
            var optionData = dropdown.options;
            var n = optionData.Count;

            for (var i = 0; i < n; i++)
            {
                var data = optionData[i];
                optionFunc.Invoke(data, i);
            }
        }

        public void Awake()
        {
            if (dropdown == null || !enabled)
            {
                return;
            }

            // Options are translated before the caption, and both passes share
            // awaitLanguageReload, so at most one subscription is made.
            ForEachOption(OptionOnAwake);
            SelectedOnAwake();
        }

        private void OptionOnAwake(Dropdown.OptionData option, int index)
        {
            var entry = translateNames[index];

            if (entry == null || entry.name.Equals(string.Empty) || option.text == null)
            {
                return;
            }

            var translatedText = LanguageContext.GetGuiLanguageEntry(entry.name);

            if (translatedText == null)
            {
                if (!LanguageContext.Instance.HasClientLanguageLoaded() && !awaitLanguageReload)
                {
                    LanguageContext.Instance.ReloadLanguage += OnReloadLanguage;
                    awaitLanguageReload = true;
                }
                else
                    FrameworkLogger.Warning("Unable to find script language entry for [" + entry.name + "]: " + translatedText);

                return;
            }

            option.text = translatedText;
        }

        /// <summary>
        /// The caption Text is set on its own, because changing an option's text does not update
        /// it. Unlike the option pass, an entry with an empty name is not skipped here.
        /// </summary>
        private void SelectedOnAwake()
        {
            var selectedValue = dropdown.value;
            var translationEntry = translateNames[selectedValue];
            var translatedText = LanguageContext.GetGuiLanguageEntry(translationEntry.name);

            if (translatedText == null)
            {
                if (!LanguageContext.Instance.HasClientLanguageLoaded() && !awaitLanguageReload)
                {
                    LanguageContext.Instance.ReloadLanguage += OnReloadLanguage;
                    awaitLanguageReload = true;
                }
                else
                    FrameworkLogger.Warning("Unable to find script language entry for [" + translationEntry.name + "]: " + translatedText);

                return;
            }

            dropdown.captionText.text = translatedText;
        }

        private void OnReloadLanguage(object sender, EventArgs e)
        {
            ForEachOption(OptionOnReloadLanguage);
            SelectedOnReload();

            // The handler is removed here, as OnDisable no longer removes it once the flag is
            // cleared.
            LanguageContext.Instance.ReloadLanguage -= OnReloadLanguage;
            awaitLanguageReload = false;
        }

        /// <summary>
        /// Unlike OptionOnAwake, this applies any entry it finds without checking for a null entry
        /// or an empty name.
        /// </summary>
        private void OptionOnReloadLanguage(Dropdown.OptionData option, int index)
        {
            var translatedText = LanguageContext.GetGuiLanguageEntry(translateNames[index].name);

            if (translatedText != null)
            {
                option.text = translatedText;
            }
        }

        private void SelectedOnReload()
        {
            var selectedValue = dropdown.value;
            var translatedText = LanguageContext.GetGuiLanguageEntry(translateNames[selectedValue].name);

            if (translatedText != null)
            {
                dropdown.captionText.text = translatedText;
            }
        }

        /// <summary>
        /// Removes the reload handler only while a reload is still awaited.
        /// </summary>
        public void OnDisable()
        {
            if (awaitLanguageReload)
            {
                LanguageContext.Instance.ReloadLanguage -= OnReloadLanguage;
            }
        }

        /// <summary>
        /// A null other sorts this instance after it.
        /// </summary>
        public int CompareTo(TranslateScriptDropdown other)
        {
            if (other == null)
            {
                return 1;
            }

            return CompareEachOption(other);
        }

        //Returns non zero comparison if any is not equal from list for this entry
        private int CompareEachOption(TranslateScriptDropdown other)
        {
            // Example: names ["a","b"] against ["a","c"] return "b".CompareTo("c"), a negative
            // value. ["a"] against ["a","b"] returns 1.CompareTo(2), also negative.
            var thisListCount = translateNames.Length;
            var otherListCount = other.translateNames.Length;

            // Entries are compared index by index, and the first non-zero result by name, then by
            // defaultValue, is returned. If all shared entries are equal, the shorter list sorts
            // first.
            for (var i = 0; i < Math.Min(thisListCount, otherListCount); i++)
            {
                var entry = translateNames[i];
                var otherEntry = other.translateNames[i];

                var compareName = entry.name.CompareTo(otherEntry.name);
                if (compareName != 0)
                {
                    return compareName;
                }

                var compareDefault = entry.defaultValue.CompareTo(otherEntry.defaultValue);
                if (compareDefault != 0)
                {
                    return compareDefault;
                }
            }

            return thisListCount.CompareTo(otherListCount);
        }

        //Do not use
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equality depends only on the entry names in order, not on defaultValue or on the
        /// dropdown's current options.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var thisObj = obj as TranslateScriptDropdown;

            if (thisObj == null)
            {
                return false;
            }

            return OptionsEquals(thisObj);
        }

        private bool OptionsEquals(TranslateScriptDropdown other)
        {
            var thisListCount = translateNames.Length;
            var otherListCount = other.translateNames.Length;

            // True only when both lists have the same length and each entry's name equals the
            // entry name at the same index of the other list.
            if (thisListCount != otherListCount)
            {
                return false;
            }

            // Null entries at the same index count as equal to each other.
            for (var i = 0; i < thisListCount; i++)
            {
                var entry = translateNames[i];
                var otherEntry = other.translateNames[i];

                if (entry == null)
                {
                    if (otherEntry != null)
                    {
                        return false;
                    }
                }
                else if (otherEntry == null || !entry.name.Equals(otherEntry.name))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Signature of ForEachOption's callback; the index links an option to its entry in
        /// translateNames.
        /// </summary>
        private delegate void OptionHandler(Dropdown.OptionData option, int index);
    }
}
