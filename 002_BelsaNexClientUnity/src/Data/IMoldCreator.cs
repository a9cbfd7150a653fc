/*
 * Factories that create JSON molds and report their type. The non-generic factory also turns a
 * mold into GameData.
 */
using System;
using LitJson;

namespace BelsaNex.ClientUnity.Data {
  public interface IMoldCreator {
    JsonGameMold CreateMold();
    Type GetMoldClassType();
    string GetMoldType();

    GameData Convert(JsonGameMold mold);
  }

  public interface IMoldCreator<T> where T : JsonGameMold {
    T Create();
    Type GetMoldClassType();
    string GetMoldType();
  }
}
