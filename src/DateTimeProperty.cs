/*
 * Stores a calendar date as Year, Month and Day, rebuilds it as midnight UTC, and converts it to
 * whole seconds since 1970-01-01.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DateTimeProperty : PropertyAttribute
{
  public int Year;
  public int Month;
  public int Day;

  public DateTimeProperty(DateTime d)
  {
    Year = d.Year;
    Month = d.Month;
    Day = d.Day;
  }

  public DateTime Time
  {
    get
    {
      return new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Utc);
    }
  }

  public int GetEpoch()
  {
    DateTime unixBase = new DateTime(1970, 1, 1);
    // For example, 1970-01-02 gives 86400. The cast drops any fraction.
    int epoch = (int)(Time - unixBase).TotalSeconds;
    return epoch;
  }
}
