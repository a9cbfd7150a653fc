/*
 * Callback that applies a loaded language file.
 */
namespace BelsaNex.ClientUnity.Localization.Loader {
  public delegate void LanguageSetter(LanguageFile file);
}
