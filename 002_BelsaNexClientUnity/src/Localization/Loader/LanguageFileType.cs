/*
 * The kinds of language file: client init, client and server.
 */
namespace BelsaNex.ClientUnity.Localization.Loader {
  public enum LanguageFileType {
    ClientInit,
    Client,
    Server,
  }
}
