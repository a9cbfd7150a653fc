/*
 * Formats Unix-second timestamps and durations as display text. Timestamps become local time or
 * date strings, in some methods using a culture named by a language code. Durations are split into
 * days, hours, minutes and seconds and joined with unit suffixes looked up through LanguageContext
 * from the four keys below. Elapsed time and tick offsets are measured against TimerManager's
 * server time, with fixed results when no TimerManager instance exists. One pair of methods wraps
 * each number in a rich-text size tag.
 */
using System;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using UnityEngine;

namespace BelsaNex.ClientUnity.Data.Utils
{
  public class TimeUtils
  {
    /// <summary>
    /// Each constant is the key passed to LanguageContext.GetScriptLanguageEntry to get a unit
    /// suffix.
    /// </summary>
    [Translate("s", true)]
    public const string secondsShort = "seconds_short";

    [Translate("m", true)]
    public const string minutesShort = "minutes_short";

    [Translate("h", true)]
    public const string hoursShort = "hours_short";

    [Translate("d", true)]
    public const string daysShort = "days_short";
    
    public static string ShortDateTimeDisplay(long timestamp, string language)
    {
      DateTimeOffset timeOffset = CommonTimeUtils.FromUnixTimeSeconds(timestamp);
      // DateTimeOffset.DateTime has Unspecified kind, and ToLocalTime converts such a value as if
      // it were UTC.
      DateTime dateTime = timeOffset.DateTime;

      var timeSince = TimerManager.GetServerTimeSeconds() - timestamp;
      // A timestamp less than DaySeconds old shows only the time, and an older one only the date.
      // A timestamp in the future gives a negative difference, so it also shows the time.
      if (timeSince < CommonTimeUtils.DaySeconds)
      {
        return dateTime.ToLocalTime().ToShortTimeString();
      }

      return dateTime.ToLocalTime().ToShortDateString();
    }
    
    public static string Short24HourTimeDisplay(long timestamp, string language)
    {
      DateTimeOffset timeOffset = CommonTimeUtils.FromUnixTimeSeconds(timestamp);
      DateTime dateTime = timeOffset.DateTime;
      DateTime localTime = dateTime.ToLocalTime();
      try
      {
        // A null language uses the current culture. A name CultureInfo does not know throws and
        // lands in the catch.
        var culture = language == null ? System.Globalization.CultureInfo.CurrentCulture : new System.Globalization.CultureInfo(language);
        // Turns the culture's short time pattern into 24-hour form by changing h to H and deleting
        // every t. For example, "h:mm tt" becomes "H:mm " with a trailing space. A pattern already
        // using HH is left as it is.
        var pattern = culture.DateTimeFormat.ShortTimePattern.Replace("h", "H").Replace("t", "");
        return localTime.ToString(pattern);
      }
      catch (Exception e)
      {
        LogUtils.LogError("Triggered culture exception: " + language);
        LogUtils.LogException(e);
        // The fallback pattern is 12-hour with an AM/PM designator, unlike the result of the try
        // branch.
        return localTime.ToString("h:mm tt");
      }
    }
    
    public static string LongDateTimeDisplay(long timestamp, string language)
    {
      DateTimeOffset timeOffset = CommonTimeUtils.FromUnixTimeSeconds(timestamp);
      DateTime dateTime = timeOffset.DateTime;
      if (language == null)
      {
        return dateTime.ToLocalTime().ToLongTimeString() + " " + dateTime.ToLocalTime().ToLongDateString();
      }

      try
      {
        var culture = new System.Globalization.CultureInfo(language);
        // With a language, the culture's standard short time ("t") and short date ("d") formats
        // are used. The null and catch paths use the long time and long date of the current
        // culture.
        return dateTime.ToLocalTime().ToString ("t", culture) + " " + dateTime.ToLocalTime().ToString ("d", culture);
      }
      catch
      {
        return dateTime.ToLocalTime().ToLongTimeString() + " " + dateTime.ToLocalTime().ToLongDateString();
      }
    }

    // time needed to get to next tick
    public static long GetResourceTickOffset()
    {
      // With no TimerManager the offset is 0.
      if (TimerManager.Instance() == null)
      {
        return 0;
      }
      DateTimeOffset serverTime = CommonTimeUtils.FromUnixTimeSeconds(TimerManager.GetServerTimeSeconds());
      DateTime dateTime = serverTime.DateTime;
      DateTime baseTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
      
      TimeSpan diffTime = dateTime - baseTime;
      // Seconds left until the next whole minute of server time. At 12:34:15 the seconds past the
      // minute are 15, so it returns 60 - 15 = 45. Exactly on the minute it returns 60, not 0.
      var remaining = 60 - (long) diffTime.TotalSeconds;
      return remaining;
    }

    public static string GetTimeSince ( long timeInPast )
    {
      if (TimerManager.Instance() == null)
      {
        return "0" + LanguageContext.GetScriptLanguageEntry(secondsShort);
      }
      long diff = TimerManager.GetServerTimeSeconds() - timeInPast;
      
      // Breaks the elapsed seconds into whole days, then the hours left, then the minutes left.
      // For diff 90000: days = 1, hours = (90000-86400)/3600 = 1, minutes = 0.
      long numDays = (long)Math.Floor(diff / 60f / 60f / 24f);
      long numHours = (long)Math.Floor((diff - (numDays * 60 * 60 * 24)) / 60f / 60f );
      long numMinutes = (long)Math.Floor((diff - (numDays * 60 * 60 * 24) - (numHours * 60 * 60)) / 60f); 

      // Only the two largest non-zero units are shown, and the smaller one is left off when it is
      // zero. So the 90000 example gives 1 day and 1 hour, and seconds never appear. Under an hour
      // only minutes show, so 45 seconds gives 0 minutes.
      if (numDays > 0)
      {
        if (numHours > 0)
        {
          return numDays + LanguageContext.GetScriptLanguageEntry(daysShort) + " " + numHours + LanguageContext.GetScriptLanguageEntry(hoursShort);
        }

        return numDays + LanguageContext.GetScriptLanguageEntry(daysShort) + "";
      }
      else if (numHours > 0)
      {
        if (numMinutes > 0)
        {
          return numHours + LanguageContext.GetScriptLanguageEntry(hoursShort) + " " + numMinutes + LanguageContext.GetScriptLanguageEntry(minutesShort);
        }
        else
        {
          return numHours + LanguageContext.GetScriptLanguageEntry(hoursShort) + "";
        }
      }
      else
      {
        return numMinutes + LanguageContext.GetScriptLanguageEntry(minutesShort);
      }

    }
		
    public static string GetTimeDurationText ( long upgradeTimeSeconds )
    {
      string strUpgradeTime;
      // The tests are strict, so a value equal to DaySeconds takes the hours branch and shows the
      // hour count with no days.
      if (upgradeTimeSeconds > CommonTimeUtils.DaySeconds)
      {
        // DivRem gives whole days plus the leftover seconds. The leftover is then turned into
        // hours, and the hours are omitted when they come to zero.
        long numDays = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.DaySeconds, out long remainder);
        int numHours = Mathf.RoundToInt(remainder / CommonTimeUtils.HourSeconds);
        strUpgradeTime = numHours > 0 ? numDays + LanguageContext.GetScriptLanguageEntry(daysShort) + " " + numHours + LanguageContext.GetScriptLanguageEntry(hoursShort) : numDays + LanguageContext.GetScriptLanguageEntry(daysShort);
      }
      else if (upgradeTimeSeconds > CommonTimeUtils.HourSeconds)
      {
        long numHours = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.HourSeconds, out long remainder);
        int numMinutes = Mathf.RoundToInt(remainder / CommonTimeUtils.MinuteSeconds);
        strUpgradeTime = numMinutes > 0 ? numHours + LanguageContext.GetScriptLanguageEntry(hoursShort) + " " + numMinutes + LanguageContext.GetScriptLanguageEntry(minutesShort) : numHours + LanguageContext.GetScriptLanguageEntry(hoursShort);
      }
      else if (upgradeTimeSeconds > CommonTimeUtils.MinuteSeconds)
      {
        long numMinutes = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.MinuteSeconds, out long remainder);
        // Here seconds do show: 2*MinuteSeconds+5 gives 2 minutes and a remainder of 5. The
        // remainder part is dropped when it is zero.
        strUpgradeTime = remainder > 0 ? numMinutes + LanguageContext.GetScriptLanguageEntry(minutesShort) + " " + remainder + LanguageContext.GetScriptLanguageEntry(secondsShort) : numMinutes + LanguageContext.GetScriptLanguageEntry(minutesShort);
      }
      else
      {
        strUpgradeTime = upgradeTimeSeconds + LanguageContext.GetScriptLanguageEntry(secondsShort);
      }

      return strUpgradeTime;
    }
    
    public static string GetTimeDurationTextLargeNumbers ( long upgradeTimeSeconds )
    {
      // Uses 35 as the rich-text size for the numbers.
      return GetTimeDurationTextLargeNumbers(upgradeTimeSeconds, 35);
    }
    
    /// <summary>
    /// Same branches and splitting as GetTimeDurationText, but both units are always shown, even
    /// when the smaller one is zero. Each number is wrapped in a &lt;size=textSize&gt; tag and the
    /// suffix stays outside the tag.
    /// </summary>
    public static string GetTimeDurationTextLargeNumbers ( long upgradeTimeSeconds, int textSize )
    {
      string strUpgradeTime;
      if (upgradeTimeSeconds > CommonTimeUtils.DaySeconds)
      {
        long numDays = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.DaySeconds, out long remainder);
        int numHours = Mathf.RoundToInt(remainder / CommonTimeUtils.HourSeconds);
        strUpgradeTime = "<size=" + textSize + "> " + numDays + "</size>" + LanguageContext.GetScriptLanguageEntry(daysShort) + " <size=" + textSize + ">" + numHours + "</size>" + LanguageContext.GetScriptLanguageEntry(hoursShort);
      }
      else if (upgradeTimeSeconds > CommonTimeUtils.HourSeconds)
      {
        long numHours = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.HourSeconds, out long remainder);
        int numMinutes = Mathf.RoundToInt(remainder / CommonTimeUtils.MinuteSeconds);
        strUpgradeTime = "<size=" + textSize + ">" + numHours + "</size>" + LanguageContext.GetScriptLanguageEntry(hoursShort) + " <size=" + textSize + ">" + numMinutes + "</size>" + LanguageContext.GetScriptLanguageEntry(minutesShort);
      }
      else if (upgradeTimeSeconds > CommonTimeUtils.MinuteSeconds)
      {
        long numMinutes = Math.DivRem(upgradeTimeSeconds, CommonTimeUtils.MinuteSeconds, out long remainder);
        strUpgradeTime = "<size=" + textSize + ">" + numMinutes + "</size>" + LanguageContext.GetScriptLanguageEntry(minutesShort) + " <size=" + textSize + ">" + remainder + "</size>" + LanguageContext.GetScriptLanguageEntry(secondsShort);
      }
      else
      {
        strUpgradeTime = "<size=" + textSize + ">" + upgradeTimeSeconds + "</size>" + LanguageContext.GetScriptLanguageEntry(secondsShort);
      }

      return strUpgradeTime;
    }
    
    public static string GetTimeRemaining(long timeRemaining)
    {
      // TimeSpan splits the seconds into Days, Hours, Minutes and Seconds components, and the
      // branch depends on how large the span is.
      TimeSpan t = TimeSpan.FromSeconds(timeRemaining);
      var time = "";
      if (t.Days >= 1)
      {
        var hourFormat = "D2"; 
        var dayShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.daysShort);
        var hourShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.hoursShort);
        var minShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.minutesShort);
        // With one day or more, seconds are dropped and hours and minutes are zero-padded to two
        // digits. A zero hour prints as a single 0. For example, 90060 seconds gives 1 day, "01"
        // hours, "01" minutes.
        if (t.Hours == 0)
        {
          hourFormat = "D1"; 
        }
			
        time = string.Format("{0:D1}"+dayShort+" {1:"+hourFormat+"}"+hourShort+" {2:D2}"+minShort, t.Days, t.Hours, t.Minutes);
      }
      else if (t.Hours + (t.Days*24) > 9)
      {
        var minShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.minutesShort);
        var secShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.secondsShort);
        var hourShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.hoursShort);
        time = string.Format("{0:D2}"+hourShort+" {1:D2}"+minShort+" {2:D2}"+secShort, t.Hours+(t.Days*24), t.Minutes, t.Seconds);
      }
      else if (t.Hours + (t.Days*24) > 0)
      {
        var minShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.minutesShort);
        var secShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.secondsShort);
        var hourShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.hoursShort);
        time = string.Format("{0:D1}"+hourShort+" {1:D2}"+minShort+" {2:D2}"+secShort, t.Hours+(t.Days*24), t.Minutes, t.Seconds);
      }
      else
      {
        var minShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.minutesShort);
        var secShort = LanguageContext.GetScriptLanguageEntry(TimeUtils.secondsShort);
        // Under an hour only zero-padded minutes and seconds are shown.
        time = string.Format("{0:D2}"+minShort+" {1:D2}"+secShort, t.Minutes, t.Seconds);
      }
      return time;
    }
  }
}
