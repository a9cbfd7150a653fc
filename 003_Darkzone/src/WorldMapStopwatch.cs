/*
 * Times stages of world map generation: a stopwatch subclass that records named intervals and
 * formats them into a report.
 */
using System.Collections.Generic;

public class StopwatchInterval
{
  private string intervalDescription;
  private long intervalValue;

  public StopwatchInterval(string intervalDescription, long intervalValue)
  {
    this.intervalDescription = intervalDescription;
    this.intervalValue = intervalValue;
}
  public string GetInterval()
  {
    return this.intervalDescription + " " + this.intervalValue;
  }
}

//A Custom Stopwatch to identify which part of the WorldMapGeneration is the heaviest
public class WorldMapStopwatch : System.Diagnostics.Stopwatch
{
  private List<StopwatchInterval> intervals= new List<StopwatchInterval>();
  private long lastInterval = 0;

  public WorldMapStopwatch() : base()
  {

  }
  /// <summary>
  /// Records the milliseconds since the previous call, or since start for the first call: calls at
  /// 120 ms and 300 ms store 120 and 180.
  /// </summary>
  public void AddInterval(string intervalDescription)
  {
    intervals.Add(new StopwatchInterval(intervalDescription, this.ElapsedMilliseconds - lastInterval));
    lastInterval = this.ElapsedMilliseconds;
  }
  public string Report()
  {
    // Total time is read when the report is built, so it can exceed the sum of the intervals.
    string report = "==World Map Generation== \n";
    report += "==Total Time: " + this.ElapsedMilliseconds;
    foreach(StopwatchInterval interval in intervals)
    {
      report += "\n==" + interval.GetInterval();
    }
    return report;
  }
}
