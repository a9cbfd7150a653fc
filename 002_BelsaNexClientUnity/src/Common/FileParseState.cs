/*
 * Lists the steps of a file parser, from entry and property through separator to value.
 */
namespace BelsaNex.ClientUnity.Common {
  public enum FileParseState {
    None,
    ReadEntry,
    ReadProperty,
    ReadSeparator,
    ReadValue,
  }
}
