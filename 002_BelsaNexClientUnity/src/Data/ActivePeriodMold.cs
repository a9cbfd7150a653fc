/*
 * A mold named "active_period" that reads start_ts and end_ts from matching keys and ignores all
 * other keys.
 */
using LitJson;

namespace BelsaNex.ClientUnity.Data
{
  /// <summary>
  /// A period given by its start and end, as Unix seconds.
  /// </summary>
  public class ActivePeriodMold : JsonGameMold
  {
    public long start_ts;
    public long end_ts;

    public ActivePeriodMold() : base("active_period")
    {
    }

    public override JsonGameMold CloneNew()
    {
      // Returns an empty instance; DoClone is the one that copies values.
      return new ActivePeriodMold();
    }

    protected override object DoClone()
    {
      return new ActivePeriodMold
      {
        start_ts = start_ts,
        end_ts = end_ts
      };
    }

    protected override void OnParseKey(MoldManager moldManager, string key, JsonData value)
    {
      switch (key)
      {
        case "start_ts":
          // Logs a warning and stores 0 when the value is not a number or a numeric string.
          start_ts = value.GetLong();
          break;
        case "end_ts":
          end_ts = value.GetLong();
          break;
      }
    }
  }
}
