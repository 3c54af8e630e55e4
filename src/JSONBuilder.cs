/*
 * Writes JSON into one StringBuilder that Clear empties for reuse, and ToString returns the text
 * so far. The m_NeedsComma flag places commas: a key or a closed object sets it, and opening an
 * object clears it. Separate writes a comma before the next key or object when the flag is set.
 * The builder keeps no nesting state, so the caller must pair BeginObject with EndObject.
 */
using System.Globalization;
using System.Text;

/// <summary>
/// Writes JSON objects of named values into one reusable buffer. Floats always carry a fraction
/// or exponent ("3.0"), so they read back as double, while ints read back as whole numbers.
/// </summary>
public class JSONBuilder
{
    private readonly StringBuilder m_Text;
    private bool m_NeedsComma;

    public JSONBuilder(int lCapacity)
    {
        m_Text = new StringBuilder(lCapacity);
    }

    public void Clear()
    {
        m_Text.Length = 0;
        m_NeedsComma = false;
    }

    public void BeginObject()
    {
        // Objects written one after another are comma-separated, e.g. {"a":1},{"b":2}.
        Separate();
        m_Text.Append('{');
        m_NeedsComma = false;
    }

    public void EndObject()
    {
        m_Text.Append('}');
        m_NeedsComma = true;
    }

    public void AppendValue(string lKey, string lValue)
    {
        AppendKey(lKey);
        if (lValue == null)
        {
            m_Text.Append("null");
        }
        else
        {
            AppendString(lValue);
        }
    }

    public void AppendValue(string lKey, int lValue)
    {
        AppendKey(lKey);
        m_Text.Append(lValue.ToString(CultureInfo.InvariantCulture));
    }

    public void AppendValue(string lKey, float lValue)
    {
        AppendKey(lKey);
        // R gives text that reads back to the same float; a whole value gives "3", so ".0" makes
        // it "3.0", while "1E+20" already reads as a double.
        string lNumber = lValue.ToString("R", CultureInfo.InvariantCulture);
        m_Text.Append(lNumber);
        if (lNumber.IndexOf('.') < 0 && lNumber.IndexOf('E') < 0)
        {
            m_Text.Append(".0");
        }
    }

    public void AppendValue(string lKey, bool lValue)
    {
        AppendKey(lKey);
        m_Text.Append(lValue ? "true" : "false");
    }

    /// <summary>
    /// The JSON written since the last Clear.
    /// </summary>
    public override string ToString()
    {
        return m_Text.ToString();
    }

    private void Separate()
    {
        if (m_NeedsComma)
        {
            m_Text.Append(',');
        }
    }

    private void AppendKey(string lKey)
    {
        Separate();
        AppendString(lKey);
        m_Text.Append(':');
        // Set after the colon, so the following key gets the comma and the value does not.
        m_NeedsComma = true;
    }

    private void AppendString(string lValue)
    {
        m_Text.Append('"');
        for (int l = 0; l < lValue.Length; l++)
        {
            char lChar = lValue[l];
            switch (lChar)
            {
                case '"': m_Text.Append("\\\""); break;
                case '\\': m_Text.Append("\\\\"); break;
                case '\n': m_Text.Append("\\n"); break;
                case '\r': m_Text.Append("\\r"); break;
                case '\t': m_Text.Append("\\t"); break;
                default:
                    if (lChar < ' ')
                    {
                        m_Text.Append("\\u").Append(((int)lChar).ToString("x4"));
                    }
                    else
                    {
                        m_Text.Append(lChar);
                    }
                    break;
            }
        }
        m_Text.Append('"');
    }
}
