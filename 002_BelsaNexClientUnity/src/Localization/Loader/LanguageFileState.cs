/*
 * The load state of a language file, including the cancelled and failed endings.
 */
namespace BelsaNex.ClientUnity.Localization.Loader {
  public enum LanguageFileState {
    Unloaded,
    Loading,
    Loaded,
    Cancelled,
    Failed,
  }
}
