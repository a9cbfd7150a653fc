/*
 * Registry of molds, the parsed templates from which game data is built. Creators are registered
 * first with AddMoldCreator, which fills two maps: type string to creator and mold class to type
 * string; typed calls start by translating T into its type string, so an unregistered class yields
 * null or false. ParseMolds then clears the store and hands the molds.json text to the configured
 * reader along with this manager. Lookups go by type then subtype; an entry whose subtype equals
 * its type acts as that type's default, serves as a cloning fallback, and is left out of the
 * GetMolds lists.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data.Interfaces;
using BelsaNex.ClientUnity.Data.Parser;
using BelsaNex.ClientUnity.Data.Utils;
using LitJson;
using IPlayer = BelsaNex.ClientUnity.Data.Interfaces.IPlayer;
using LibJsonSchema;

namespace BelsaNex.ClientUnity.Data
{
  public class MoldManager : IMoldManager
  {
    /// <summary>
    /// Outer key is the type string, inner key the subtype; both use ordinal comparison.
    /// </summary>
    public Dictionary<string, Dictionary<string, JsonGameMold>> molds;
    public Dictionary<Type, string> typeMap;
    public Dictionary<string, IMoldCreator> emptyMoldMap;
    private IMoldReader reader;

    public event EventHandler MoldsUpdatedEvent;

    private JsonSchema schema;
    public event EventHandler SchemaUpdatedEvent;
    private int schemaVersion;

    private int moldVersion;
    private MoldLoadingState loadingState;

    public MoldManager()
    {
      this.molds = new Dictionary<string, Dictionary<string, JsonGameMold>>(StringComparer.Ordinal);
      this.loadingState = MoldLoadingState.Unloaded;

      // Reverse lookup for the creation of mold instances. The mold instance is type Data.App.Games.Games,
      // not Types.GameType and having a means of associated the class type to the string name is cheaper
      // than going through all the IMoldCreator instances and doing a ToString. Avoid that.
      this.typeMap = new Dictionary<Type, string>(128);
      // Keyed by type string; holds the creators that make blank molds and convert molds into game
      // objects.
      this.emptyMoldMap = new Dictionary<string, IMoldCreator>(128, StringComparer.Ordinal);
    }

    #region Public API
    public IMoldCreator GetMoldCreator(string type)
    {
      if (type == null)
      {
        return null;
      }

      IMoldCreator creator = null;
      emptyMoldMap.TryGetValue(type, out creator);

      return creator;
    }

    public IMoldReader GetMoldReader()
    {
      return reader;
    }

    public void SetMoldReader(IMoldReader reader)
    {
      this.reader = reader;
    }

    public JsonSchema GetSchema()
    {
      return schema;
    }

    /// <summary>
    /// The version is kept only for a non-null schema, but SchemaUpdatedEvent is passed to
    /// MessageQueue.Invoke in every case, with the schema as its argument.
    /// </summary>
    public void SetSchema(JsonSchema schema, int version)
    {
      this.schema = schema;
      if (schema != null)
      {
        this.schemaVersion = version;
      }

      MessageQueue.Invoke(SchemaUpdatedEvent, schema);
    }

    public int GetSchemaVersion()
    {
      return this.schemaVersion;
    }

    public int GetMoldVersion()
    {
      return this.moldVersion;
    }

    public void SetMoldVersion(int version)
    {
      this.moldVersion = version;
    }


    /// <summary>
    /// Returns false when T is unregistered or no molds of its type are stored.
    /// </summary>
    public bool HasMold<T>(string subtype) where T : JsonGameMold
    {
      string type = GetType(typeof(T));
      // May return null if a Mold was requested and doesn't exist.
      if (type == null)
      {
        return false;
      }

      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return false;
      }

      return instances.ContainsKey(subtype);
    }

    public bool HasMold(string type, string subtype)
    {
      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return false;
      }

      return instances.ContainsKey(subtype);
    }

    public bool HasMolds(string type)
    {
      return this.molds != null && this.molds.ContainsKey(type);
    }

    /// <summary>
    /// Returns false while a MoldReaderJson still reports raw molds, even if the dictionary has
    /// entries; otherwise true only when at least one type is stored.
    /// </summary>
    public bool HasMoldsLoaded()
    {
      if (reader is MoldReaderJson && ((MoldReaderJson)reader).HasMolds())
      {
        return false;
      }

      return this.molds != null && this.molds.Count > 0;
    }

    public MoldLoadingState GetMoldLoadingState()
    {
      return this.loadingState;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated type string or mold class, so each creator can be
    /// registered once. This must run before GetType or CreateMold can resolve its type.
    /// </summary>
    public void AddMoldCreator(IMoldCreator creator)
    {
      this.emptyMoldMap.Add(creator.GetMoldType(), creator);

      // Add to the type map for faster conversion. Saves a ToString.
      this.typeMap.Add(creator.GetMoldClassType(), creator.GetMoldType());
    }

    /// <summary>
    /// Clones the stored mold for the JSON's subtype, then parses the JSON over the copy so its
    /// values override the mold's; the stored mold itself is not changed.
    /// </summary>
    public T MergeWithMold<T>(JsonData jsonData) where T : JsonGameMold
    {
      string subtype = jsonData.GetPropertyString("subtype");

      JsonGameMold instance = CloneMold<T>(subtype);
      if (instance == null)
      {
        return null;
      }

      JsonParserUtils.ParseObject(this, instance, jsonData);

      return (T)instance;
    }

    public JsonGameMold MergeWithMold(JsonData jsonData)
    {
      string type = jsonData.GetPropertyString("type");
      string subtype = jsonData.GetPropertyString("subtype");
      JsonGameMold instance = CloneMold(type, subtype);
      if (instance == null)
      {
        return null;
      }

      JsonParserUtils.ParseObject(this, instance, jsonData);

      return instance;
    }

    public T CloneMold<T>(string subtype) where T : JsonGameMold
    {
      string type = GetType(typeof(T));

      return CloneMold(type, subtype) as T;
    }

    public T CloneMold<T>(string type, string subtype) where T : JsonGameMold
    {
      return CloneMold(type, subtype) as T;
    }

    /// <summary>
    /// Fallback chain: the exact mold, then the type's default mold, then a blank one from the
    /// creator. For type "unit" with no "archer" entry, the "unit"/"unit" mold is cloned and its
    /// subtype set to "archer". A stored hit is cloned so callers can change it without touching
    /// the registry. A miss on the exact subtype logs a warning through GetMold even when a
    /// fallback succeeds.
    /// </summary>
    public JsonGameMold CloneMold(string type, string subtype)
    {
      if (type == null)
      {
        FrameworkLogger.Warning("Type was null. " + (subtype != null ? subtype : ""));
        return null;
      }

      if (subtype == null)
      {
        subtype = type;
      }

      JsonGameMold instance = GetMold(type, subtype);
      if (instance == null && !type.Equals(subtype))
      {
        instance = GetMold(type, type);
      }

      if (instance == null)
      {
        instance = this.CreateMold(type, subtype);
      }
      else
      {
        instance = (JsonGameMold)instance.Clone();
        if (instance != null && subtype != null)
        {
          instance.subtype = subtype;
        }
      }
      return instance;
    }

    public T GetMold<T>(string subtype) where T : JsonGameMold
    {
      string type = GetType(typeof(T));
      // May return null if a Mold was requested and doesn't exist.
      if (type == null)
      {
        return null;
      }

      return GetMold(type, subtype) as T;
    }

    public T GetMold<T>(string type, string subtype) where T : JsonGameMold
    {
      return GetMold(type, subtype) as T;
    }

    /// <summary>
    /// A null subtype means the type-level default. A missing subtype logs a warning, with the
    /// player's id when a session player exists, and returns null; an unknown type returns null
    /// without a log.
    /// </summary>
    public JsonGameMold GetMold(string type, string subtype)
    {
      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return null;
      }

      if (subtype == null)
      {
        subtype = type;
      }

      JsonGameMold found = null;
      if (!instances.TryGetValue(subtype, out found))
      {
        var currentManager = GameClient.GetManager();
        if (currentManager != null && currentManager.GetGameSession() != null && currentManager.GetGameSession().GetPlayer() != null)
        {
          LogUtils.LogWarning("Missing mold: " + type + ", " + subtype + " molds loaded: " + this.molds.Count + " player: " + currentManager.GetGameSession().GetPlayer().GetUniqueId());
        }
        else
        {
          LogUtils.LogWarning("Missing mold: " + type + ", " + subtype + " molds loaded: " + this.molds.Count);
        }
      }
      return found;
    }

    public List<T> GetMolds<T>() where T : JsonGameMold
    {
      string type = GetType(typeof(T));
      // May return null if a Mold was requested and doesn't exist.
      if (type == null)
      {
        return null;
      }

      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return null;
      }

      // Capacity counts the default entry too, which the loop skips.
      var result = new List<T>(instances.Count);
      foreach (var entry in instances.Values)
      {
        if (!entry.type.Equals(entry.subtype))
        {
          result.Add((T)entry);
        }
      }

      return result;
    }

    /// <summary>
    /// Converts each non-default mold with the creator for T's type; the cast to E throws if the
    /// creator returns an object of another kind.
    /// </summary>
    public List<E> GetMoldsAsGameObjects<E, T>() where E : GameData where T : JsonGameMold
    {
      string type = GetType(typeof(T));
      // May return null if a Mold was requested and doesn't exist.
      if (type == null)
      {
        return null;
      }

      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return null;
      }

      IMoldCreator moldCreator = null;
      emptyMoldMap.TryGetValue(type, out moldCreator);
      if (moldCreator == null)
      {
        return null;
      }

      var result = new List<E>(instances.Count);
      foreach (var entry in instances.Values)
      {
        if (!entry.type.Equals(entry.subtype))
        {
          result.Add((E)moldCreator.Convert(entry));
        }
      }

      return result;
    }

    public List<JsonGameMold> GetMolds(string type)
    {
      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        return null;
      }

      var result = new List<JsonGameMold>(instances.Count);
      foreach (var entry in instances.Values)
      {
        if (!entry.type.Equals(entry.subtype))
        {
          result.Add(entry);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns false without a reader, path or file contents; a missing reader leaves the store
    /// untouched, but the later exits come after the clear and leave it empty with the state at
    /// Parsing. Only a full run reaches Completed and raises MoldsUpdatedEvent.
    /// </summary>
    public bool ParseMolds(IGameInformationProvider provider)
    {
      if (reader == null)
      {
        return false;
      }

      this.loadingState = MoldLoadingState.Parsing;
      this.molds.Clear();

      string moldFile = provider.GetDataStorePath("molds.json");
      if (moldFile == null)
      {
        return false;
      }

      string data = FileUtils.ReadTextFile(moldFile);
      if (data == null)
      {
        return false;
      }

      reader.Parse(this, data);

      this.loadingState = MoldLoadingState.Completed;

      if (MoldsUpdatedEvent != null)
      {
        MoldsUpdatedEvent(this, null);
      }

      return true;
    }

    /// <summary>
    /// Merges the JSON over its stored mold, then converts it with the creator for its type; a
    /// missing mold or creator returns null, and a conversion that throws or is not an IPlayer is
    /// logged and returns null.
    /// </summary>
    public IPlayer ParsePlayer(JsonData jsonData)
    {
      JsonGameMold player = MergeWithMold(jsonData);
      if (player == null)
      {
        return null;
      }

      IMoldCreator creator = null;
      emptyMoldMap.TryGetValue(player.type, out creator);
      if (creator == null)
      {
        return null;
      }

      try
      {
        return (IPlayer)creator.Convert(player);
      }
      catch (Exception e)
      {
        FrameworkLogger.Exception(e);
        return null;
      }
    }

    /// <summary>
    /// The first mold for a type and subtype wins; later ones are logged and ignored. Only an
    /// existing inner dictionary needs the duplicate check.
    /// </summary>
    public void Add(JsonGameMold mold)
    {
      string type = mold.type;
      string subtype = mold.subtype;

      Dictionary<string, JsonGameMold> instances = null;
      molds.TryGetValue(type, out instances);

      if (instances == null)
      {
        instances = new Dictionary<string, JsonGameMold>(StringComparer.Ordinal);
        molds.Add(type, instances);
      }
      else if (instances.ContainsKey(subtype))
      {
        FrameworkLogger.Warning("Duplicate mold loaded: " + type + ", " + subtype);
        return;
      }

      instances[subtype] = mold;
    }

    public string GetType(Type type)
    {
      string convertedType = null;
      this.typeMap.TryGetValue(type, out convertedType);

      return convertedType;
    }

    public JsonGameMold CreateMold(string type)
    {
      return CreateMold(type, type);
    }

    /// <summary>
    /// A null subtype keeps whatever subtype the creator set. A missing creator returns null, with
    /// a warning for every type except "notification".
    /// </summary>
    public JsonGameMold CreateMold(string type, string subtype)
    {
      IMoldCreator creator = null;
      emptyMoldMap.TryGetValue(type, out creator);

      if (creator == null)
      {
        if (!type.Equals("notification"))
        {
          FrameworkLogger.Warning("Type does not exist in mold manager: " + type);
        }
        return null;
      }

      JsonGameMold mold = creator.CreateMold();
      if (subtype != null)
      {
        mold.subtype = subtype;
      }

      return mold;
    }

    /// <summary>
    /// Shared instance taken from the game client's manager; the cast throws if that manager holds
    /// another IMoldManager implementation.
    /// </summary>
    public static MoldManager Get()
    {
      return (MoldManager)GameClient.GetManager().GetMoldManager();
    }

    /// <summary>
    /// True once any type has stored molds.
    /// </summary>
    public static bool IsLoaded()
    {
      return Get().molds.Count > 0;
    }
    #endregion
  }
}
