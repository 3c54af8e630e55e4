using System;

/// <summary>
/// A dotted version such as "1.3.0", compared part by part as numbers, so "1.10" is newer than
/// "1.9". Missing parts count as 0 ("1.3" equals "1.3.0"); a part that is not a number counts
/// as 0 too, and a null or empty text is version 0.
/// </summary>
public class VersionNumber
{
    private readonly int[] m_Parts;
    private readonly string m_Text;

    public VersionNumber(string lVersion)
    {
        m_Text = lVersion ?? string.Empty;
        string[] lParts = m_Text.Length == 0 ? new string[0] : m_Text.Split('.');
        m_Parts = new int[lParts.Length];
        for (int l = 0; l < lParts.Length; l++)
        {
            int lValue;
            m_Parts[l] = int.TryParse(lParts[l].Trim(), out lValue) ? lValue : 0;
        }
    }

    private static int Compare(VersionNumber lA, VersionNumber lB)
    {
        int lCount = Math.Max(lA.m_Parts.Length, lB.m_Parts.Length);
        for (int l = 0; l < lCount; l++)
        {
            int lMine = l < lA.m_Parts.Length ? lA.m_Parts[l] : 0;
            int lTheirs = l < lB.m_Parts.Length ? lB.m_Parts[l] : 0;
            if (lMine != lTheirs)
            {
                return lMine < lTheirs ? -1 : 1;
            }
        }

        return 0;
    }

    public static bool operator >(VersionNumber lA, VersionNumber lB)
    {
        return Compare(lA, lB) > 0;
    }

    public static bool operator <(VersionNumber lA, VersionNumber lB)
    {
        return Compare(lA, lB) < 0;
    }

    /// <summary>
    /// The text the version was made from.
    /// </summary>
    public override string ToString()
    {
        return m_Text;
    }
}
