// Stand-in for the game's customised NGUIText (NGUI not shipped): the shared text state, BBCode symbol parsing and word wrapping, with every glyph measured as a fixed half of the font size.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
	/// <summary>Each glyph's advance as a share of the font size (the stand-in font is monospaced).</summary>
	const float glyphAdvance = 0.5f;

	public static UIFont bitmapFont;
	public static int fontSize = 16;
	public static float fontScale = 1f;
	/// <summary>Extra space added after each glyph.</summary>
	public static float finalSpacingX = 0f;
	/// <summary>Width that wrapped lines must fit in.</summary>
	public static int regionWidth = 1000000;
	/// <summary>Whether the bitmap font's symbols replace the character sequences they stand for.</summary>
	public static bool useSymbols = false;

	/// <summary>Width of ch (prev is the previous character): the fixed advance, 0 for control characters.</summary>
	public static float GetGlyphWidth(int ch, int prev)
	{
		if (ch < ' ') return 0f;
		return fontSize * glyphAdvance * fontScale;
	}

	/// <summary>The bitmap font's longest symbol whose sequence starts at offset within the first textLength characters.</summary>
	public static BMSymbol GetSymbol(string text, int offset, int textLength)
	{
		if (bitmapFont == null) return null;
		List<BMSymbol> symbols = bitmapFont.symbols;
		BMSymbol best = null;
		for (int i = 0; i < symbols.Count; ++i)
		{
			string seq = symbols[i].sequence;
			if (string.IsNullOrEmpty(seq) || offset + seq.Length > textLength) continue;
			if (string.CompareOrdinal(text, offset, seq, 0, seq.Length) != 0) continue;
			if (best == null || seq.Length > best.sequence.Length) best = symbols[i];
		}
		return best;
	}

	/// <summary>
	/// True when a BBCode tag starts at index ([-], [b], [i], [u], [s], [c], [sub], [sup], [url=...] and
	/// their closing forms, [RRGGBB], [RRGGBBAA], [AA]); index then moves past it.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[') return false;
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return false;
		string tag = text.Substring(index + 1, close - index - 1);
		if (!IsTag(tag)) return false;
		index = close + 1;
		return true;
	}

	static bool IsTag(string tag)
	{
		switch (tag)
		{
			case "-":
			case "b": case "/b":
			case "i": case "/i":
			case "u": case "/u":
			case "s": case "/s":
			case "c": case "/c":
			case "sub": case "/sub":
			case "sup": case "/sup":
			case "/url":
				return true;
		}
		if (tag.StartsWith("url=")) return true;
		if (tag.Length != 2 && tag.Length != 6 && tag.Length != 8) return false;
		for (int i = 0; i < tag.Length; ++i)
		{
			if (!System.Uri.IsHexDigit(tag[i])) return false;
		}
		return true;
	}

	/// <summary>
	/// Breaks text into lines no wider than regionWidth at spaces (a word longer than a whole line is split),
	/// keeping its own line breaks. With maxLineCount above 0 it stops after that many lines, ending in
	/// "..." when useEllipsis. With keepCharCount the space at a break becomes the line break, so the
	/// character count stays; otherwise spaces at line ends are dropped. wrapLineColors has no effect (no
	/// colours are drawn). False when the text did not all fit.
	/// </summary>
	public static bool WrapTextDefault(string text, out string finalText, int maxLineCount, bool keepCharCount, bool wrapLineColors, bool useEllipsis = false)
	{
		if (string.IsNullOrEmpty(text))
		{
			finalText = "";
			return true;
		}

		List<StringBuilder> lines = new List<StringBuilder> { new StringBuilder() };
		float width = 0f;
		bool fits = true;
		int i = 0;

		while (i < text.Length && fits)
		{
			char ch = text[i];
			if (ch == '\n')
			{
				fits = NextLine(lines, maxLineCount);
				width = 0f;
				++i;
				continue;
			}

			// The next piece: one space, or a word up to the next space or line break (tags take no width).
			int end = i + 1;
			float pieceWidth = CharWidth(ch);
			if (ch != ' ')
			{
				end = i;
				pieceWidth = 0f;
				while (end < text.Length && text[end] != ' ' && text[end] != '\n')
				{
					int j = end;
					if (ParseSymbol(text, ref j)) { end = j; continue; }
					pieceWidth += CharWidth(text[end]);
					++end;
				}
			}

			StringBuilder line = lines[lines.Count - 1];
			if (width + pieceWidth <= regionWidth || line.Length == 0 && ch == ' ')
			{
				line.Append(text, i, end - i);
				width += pieceWidth;
				i = end;
			}
			else if (ch == ' ')
			{
				// The space falls at the break and becomes it.
				if (!keepCharCount) TrimSpaces(line, false);
				fits = NextLine(lines, maxLineCount);
				width = 0f;
				i = end;
			}
			else if (line.Length > 0 && pieceWidth <= regionWidth)
			{
				// The word moves to the next line; the space before it becomes the break.
				TrimSpaces(line, keepCharCount);
				fits = NextLine(lines, maxLineCount);
				width = 0f;
			}
			else
			{
				// Longer than a whole line: as many characters as fit on each line.
				while (i < end && fits)
				{
					int j = i;
					if (ParseSymbol(text, ref j))
					{
						line.Append(text, i, j - i);
						i = j;
						continue;
					}
					float w = CharWidth(text[i]);
					if (width + w > regionWidth && line.Length > 0)
					{
						fits = NextLine(lines, maxLineCount);
						if (!fits) break;
						line = lines[lines.Count - 1];
						width = 0f;
					}
					line.Append(text[i]);
					width += w;
					++i;
				}
			}
		}

		StringBuilder result = new StringBuilder();
		for (int l = 0; l < lines.Count; ++l)
		{
			if (l > 0) result.Append('\n');
			result.Append(lines[l]);
		}
		if (!fits && useEllipsis)
		{
			TrimSpaces(result, false);
			result.Append("...");
		}
		finalText = result.ToString();
		return fits;
	}

	static float CharWidth(char ch)
	{
		return finalSpacingX + GetGlyphWidth(ch, 0);
	}

	/// <summary>Starts a new line; false when that would pass maxLineCount.</summary>
	static bool NextLine(List<StringBuilder> lines, int maxLineCount)
	{
		if (maxLineCount > 0 && lines.Count >= maxLineCount) return false;
		lines.Add(new StringBuilder());
		return true;
	}

	/// <summary>Drops the spaces at the end (only one when onlyOne).</summary>
	static void TrimSpaces(StringBuilder sb, bool onlyOne)
	{
		while (sb.Length > 0 && sb[sb.Length - 1] == ' ')
		{
			sb.Length -= 1;
			if (onlyOne) return;
		}
	}
}
