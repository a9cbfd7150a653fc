/*
 * Loads a language file from a request, either synchronously or asynchronously.
 */
namespace BelsaNex.ClientUnity.Localization.Loader {
  public interface ILanguageLoader {
    void LoadLanguage(LanguageLoadRequest request);
    void LoadLanguageAsync(LanguageLoadRequest request);
  }
}
