/*
 * The mold manager contract. It holds a mold reader, a versioned JSON schema and a mold version.
 * It parses molds and players, reports its loading state, and raises events when the molds or the
 * schema change. The generic form adds cloning of a mold by type and subtype.
 */
using System;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Net;
using LitJson;
using BelsaNex.ClientUnity.Data.Watcher;
using BelsaNex.ClientFramework.Net.Common;
using LibJsonSchema;

namespace BelsaNex.ClientUnity.Data.Interfaces {
  public interface IMoldManager {

    event EventHandler MoldsUpdatedEvent;
    event EventHandler SchemaUpdatedEvent;

    IMoldReader GetMoldReader();
    void SetMoldReader(IMoldReader reader);

    JsonSchema GetSchema();
    void SetSchema(JsonSchema schema, int version);

    int GetSchemaVersion();
    int GetMoldVersion();
    void SetMoldVersion(int version);

    bool ParseMolds(IGameInformationProvider provider);

    IPlayer ParsePlayer(JsonData jsonData);

    /// <summary>
    /// HasMoldsLoaded gives a yes or no answer, while GetMoldLoadingState reports the finer
    /// MoldLoadingState.
    /// </summary>
    bool HasMoldsLoaded();
    MoldLoadingState GetMoldLoadingState();

    string GetType(Type type);
  }

  public interface IMoldManager<T> : IMoldManager {

    T CloneMold(string type, string subtype);
  }
}
