/*
 * A translatable item that is comparable to others and exposes a translation entry and a source
 * name.
 */
namespace BelsaNex.ClientUnity.Localization.Translate {
  public interface ITranslateWriteable : System.IComparable<ITranslateWriteable> {

    TranslationEntry TranslateName { get; }
    string SourceName { get; }

  }
}
