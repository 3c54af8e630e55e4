/// <summary>
/// Formats a TimeSpan as text. ToReadableAgeString divides whole days by 365.25 and rounds, so 3652
/// days gives "10". ToReadableString prints total hours, minutes and seconds, e.g. 1 day 2:03:04
/// gives "26:03:04". ToReadableStringWithDays uses that format under one day; otherwise it returns
/// the localised Day text for exactly 1 day and Days text for more, and returns an empty string
/// when no LocalisationManager instance exists.
/// </summary>
public static class TimespanExtension
{
    public static string ToReadableAgeString(this System.TimeSpan span)
    {
        return string.Format("{0:0}", span.Days / 365.25);
    }

    public static string ToReadableString(this System.TimeSpan span)
    {
        string formatted = string.Format("{0:00}:{1:00}:{2:00}",
            span.Hours + span.Days * 24, span.Minutes, span.Seconds);

        return formatted;
    }

    public static string ToReadableStringWithDays(this System.TimeSpan span)
    {
        if (span.TotalDays >= 1)
        {
            if (ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance != null)
            {
                return FormatNumber(LocalisationEnum.Day, LocalisationEnum.Days, span.Days);
            }
        }
        else
        {
            return string.Format("{0:00}:{1:00}:{2:00}",
                span.Hours + span.Days * 24, span.Minutes, span.Seconds);
        }

        return string.Empty;
    }

    private static string FormatNumber(LocalisationEnum lSingular, LocalisationEnum lPlural, double lValue)
    {
        LocalisationEnum lString;
        if (lValue >= 1 && lValue < 2)
        {
            lString = lSingular;
        }
        else
        {
            lString = lPlural;
        }

        return string.Format(ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(lString), lValue);
    }
}
