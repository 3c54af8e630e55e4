// The debug console's display: MoonBug keeps the entries the game adds (application data, custom texts, the debug
// functions and toggles, the logs); the host prints them while the console is open and presses one by its label.
using System;
using System.Collections.Generic;
using System.Text;

public static class MoonBugConsole
{
    const int kLogLines = 5;

    /// <summary>Opens the console (what the Settings screen's Debug row does) and lists its entries.</summary>
    public static string Open()
    {
        MoonBug.Show();
        return Listing();
    }

    /// <summary>Presses the open console's entry whose label starts with lName (the newest, if several do) and lists the entries.</summary>
    public static string Press(string lName)
    {
        if (!MoonBug.Visible)
        {
            return "the debug console is closed (debug opens it)";
        }
        int lFound = -1;
        foreach (KeyValuePair<int, MoonBug.Function> lPair in MoonBug.Functions)
        {
            if (lPair.Value.m_Label.StartsWith(lName, StringComparison.OrdinalIgnoreCase) && lPair.Key > lFound)
            {
                lFound = lPair.Key;
            }
        }
        if (lFound < 0)
        {
            return "no debug entry " + lName;
        }
        MoonBug.Press(lFound);
        return Listing();
    }

    public static string Listing()
    {
        StringBuilder lText = new StringBuilder("debug:");
        foreach (string lLine in MoonBug.Data.Values)
        {
            lText.Append("\n  ").Append(lLine.TrimEnd().Replace("\n", " | "));
        }
        foreach (string lLine in MoonBug.Texts.Values)
        {
            lText.Append("\n  ").Append(lLine);
        }
        List<int> lIds = new List<int>(MoonBug.Functions.Keys);
        lIds.Sort();
        foreach (int lId in lIds)
        {
            MoonBug.Function lFunction = MoonBug.Functions[lId];
            lText.Append("\n  [").Append(lFunction.m_Label);
            if (lFunction.m_IsToggle)
            {
                lText.Append(lFunction.m_State ? ": ON" : ": OFF");
            }
            lText.Append(']');
        }
        lText.Append("\n  log (").Append(MoonBug.Entries.Count).Append(" entries):");
        for (int i = Math.Max(0, MoonBug.Entries.Count - kLogLines); i < MoonBug.Entries.Count; i++)
        {
            lText.Append("\n    ").Append(MoonBug.Entries[i].m_Type).Append(": ").Append(MoonBug.Entries[i].m_Message.Replace("\n", " "));
        }
        return lText.ToString();
    }
}
