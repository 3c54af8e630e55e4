/*
 * Parses a string into an enum only when Enum.IsDefined accepts it; otherwise it sets
 * default(TEnum) and returns false.
 */
using System;

public static class EnumExtensions
{
  public static bool TryParse<TEnum>(string lValue, out TEnum lResult) where TEnum : struct, IConvertible
  {
    // A null string skips the check, and names must match exactly.
    if (lValue != null && Enum.IsDefined(typeof(TEnum), lValue))
    {
      lResult = (TEnum)Enum.Parse(typeof(TEnum), lValue);
      return true;
    }
    lResult = default(TEnum);
    return false;
  }
}
