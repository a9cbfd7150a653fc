/*
 * Parses a JSON string into the given mold manager.
 */
using BelsaNex.ClientFramework.Net;
using LitJson;

namespace BelsaNex.ClientUnity.Data.Interfaces {
  public interface IMoldReader {
    void Parse(IMoldManager moldManager, string json);
  }
}
