using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

///<summary>
/// Various NGUI Style Label-Wrapping Functions.
///
/// The original NGUI Procedue is being exposed as a IWrapText object
/// so developers can swap it out for a different one.
///
/// Note: Documentation written for version 3.6.7.
///</summary>

public class NGUIWrapStyles
{

  #region WORD WRAP STYLE 1 - IGNORE NEWLINES

  public static bool WrapTextIgnoreLinebreaks (string text, out string finalText, int maxLineCount,
                                               bool keepCharCount, bool wrapLineColors)
  {

    // Turning newlines into spaces means WrapTextMinRagged never hands this text to the default
    // NGUI wrapper.
    if (text.Contains("\n")) {
      text = text.Replace("\n", " ");
    }

    return WrapTextMinRagged (text, out finalText, maxLineCount, keepCharCount, wrapLineColors);
  }

  #endregion

  #region WORD WRAP STYLE 2 - MINIMIZED RAGGED TEXT, OPTION TO IGNORE LINEBREAKS

  /// <summary>
  /// Wrap text while atempting to minimize the ragged look of the text.
  /// If the text contains line breaks, we pass the text to the original ngui label wrapping code.
  /// </summary>
  public static bool WrapTextMinRagged (string text, out string finalText, int maxLineCount,
                                        bool keepCharCount, bool wrapLineColors)
  {
    // Text with explicit line breaks uses NGUI's own wrapping, and useEllipsis is not passed on.
    if (text.Contains("\n")) {
      return NGUIText.WrapTextDefault(text, out finalText, maxLineCount, keepCharCount, wrapLineColors);
    }

    string[] spaces, words;

    SplitWords(text, out spaces, out words);

    List<string> lineStrings;
    bool fits;

    // Widths come from NGUIText's current region width and font state, so NGUIText must already be
    // set up for this label.
    MinRagged(words, spaces, NGUIText.regionWidth, maxLineCount, out lineStrings, out fits);

    var result = new StringBuilder();

    for (var i = 0; i < lineStrings.Count; i++)
    {
      result.Append(lineStrings[i]);
      if (i < lineStrings.Count - 1) {
        result.Append('\n');
      }
    }
    finalText = result.ToString();
    // False when at least one produced line is wider than the region. The lines are still
    // returned.
    return fits;
	}

  /// <summary>
  /// Original Implementation:
  /// http://www.codeproject.com/Tips/686913/A-Csharp-implementation-of-LaTeX-s-minimum-raggedn
  /// Adapted to NGUI - pWords now arrays where i width of string i for WordGlyphLength
  /// </summary>
  public static void MinRagged(string[] pWords, string[] pSpaces, float pTargetWidth, int pMaxLines,
                               out  List<string> pLines, out bool pFits)
  {
    #region ccummulative word width
    // Entry k is the width of the first k words, each with the whitespace before it. Word widths
    // 10 and 20 with spaces of 0 and 4 give [0, 10, 34].
    var cumulativeWordWidth = new List<float>(pWords.Length);
    cumulativeWordWidth.Add(0);
      pFits = true;

    // Despite its name, this ends as the total width of all words and spaces.
    float longestWord = 0;
    int totalInputChars = 0;
    for (int i = 0; i < pWords.Length; i++)
    {
      var wordLength = WordGlyphLength(pWords[i]);
      var spaceLength = WordGlyphLength(pSpaces[i]);
      longestWord += wordLength;
      longestWord += spaceLength;
      cumulativeWordWidth.Add(cumulativeWordWidth[i] + wordLength + spaceLength);
      totalInputChars += pWords[i].Length + pSpaces[i].Length;
    }
    #endregion

    // Line count is total width over target width, rounded up and capped by pMaxLines when it is
    // positive. Total 250 over target 100 gives 3 lines.
    int lineCount = Mathf.CeilToInt(longestWord/pTargetWidth);
    if (pMaxLines > 0 && lineCount > pMaxLines) {
      lineCount = pMaxLines;
    }

    //We need a 2d grid of size n*(p+1), where n = number of words, p = number of lines
    //We compute a 2d grid where we store the demerit score (actually, the maximum of the
    //sum of the demerit scores of the lines) and the break position for the corresponding
    //line.

    var outputReserve = pWords.Length + 1;
    var grid = new List<List<KeyValuePair<float, int>>>(outputReserve);

    //First, deal with p = 0, i.e, first line
    var firstlist = new List<KeyValuePair<float, int>>(outputReserve);
    grid.Add(firstlist);
    // grid[p][j] holds the lowest cost of putting the first j words on p lines, plus the word
    // index where the last of those lines starts. In row 0 only zero words is possible, so every
    // other entry is float.MaxValue.
    firstlist.Add(new KeyValuePair<float, int>(0, -1)); //First break is at 0.
    for (int i = 0; i < pWords.Length; i++)
    {
      //Initially store some nonsense result for all beginning words. This
      //allows the code, which fills in demerits before they are computed,
      //to straightforwardly link with the case for p > 0
      firstlist.Add(new KeyValuePair<float, int>(float.MaxValue, -1));
    }

    //p > 0 cases
    for (int p = 1; p < lineCount + 1; p++)
    {
      var list = new List<KeyValuePair<float, int>>(outputReserve);
      grid.Add(list);
      //Annoyingly, we need to seed this list with a single item.
      for (int j = 0; j < pWords.Length + 1; j++)
      {
        //Base case!
        var item = new KeyValuePair<float, int>(grid[p - 1][0].Key + MinRaggedCost(0, j, cumulativeWordWidth, pTargetWidth), 0);
        for (int prevBreak = 0; prevBreak < j + 1; prevBreak++)
        {
          float cost = grid[p - 1][prevBreak].Key + MinRaggedCost(prevBreak, j, cumulativeWordWidth, pTargetWidth);
          // On equal cost the earlier break wins, so the layout is deterministic.
          if (cost < item.Key || (cost == item.Key && prevBreak < item.Value))
          {
            item = new KeyValuePair<float, int>(cost, prevBreak);
          }
        }
        list.Add(item);
      }
    }

    //Extract the minimum score from the last row of the grid
    pLines = new List<string>(lineCount);
    int i2 = pWords.Length;

    var sb = new StringBuilder(totalInputChars);
    // Walk back from the last word through the stored break indices. This yields lines last to
    // first, so they are reversed afterwards.
    for (int p = lineCount; p > 0; p--)
    {
      int nextBreak = grid[p][i2].Value;
      sb.Length = 0;
      for (int w = nextBreak; w < i2; w++)
      {
        // The whitespace before a line's first word is dropped, so no line starts with a space.
        if (w != nextBreak) {
          sb.Append(pSpaces[w]);
        }
        sb.Append(pWords[w]);
      }
      string line = sb.ToString();
      var lineWordsLength = WordGlyphLength(line);
      // An overlong line is kept as it is; only pFits records the overflow.
      if (lineWordsLength > pTargetWidth)
      {
        pFits = false;
      }
      pLines.Add(line);
      i2 = nextBreak;
    }

    //Reverse to get lines from first to last
    pLines.Reverse();
  }

  /// <summary>
  /// Cost is the squared gap between target width and line width, where line width adds 1 per word
  /// gap. Target 100 and width 90 cost 100; width 110 costs 100 too.
  /// </summary>
  static float MinRaggedCost(int i, int j, List<float> pCumulativeWordWidth, float pTargetWidth)
  {
    var wordWidth = (Math.Max(j - i - 1, 0) + (pCumulativeWordWidth[j] - pCumulativeWordWidth[i]));
    var normT = (pTargetWidth - wordWidth);
    return normT * normT;
  }

  /// <summary>
  /// Splits test into blocks. The blocks eiher end in a space or a non-white space.
  /// The output array's contained contain the actual words and then
  /// the spaces right after each word
  /// </summary>
  public static void SplitWords(string pText, out string[] pSpaces, out string[] pWords)
  {
    // Empty text yields one empty word with one empty space, so MinRagged still gets one entry.
    if (pText.Length == 0)
    {
      pSpaces = new[] { string.Empty };
      pWords = new[] { string.Empty };
      return;
    }

    var words = new List<string>(pText.Length/5);
    var spaces = new List<string>(words.Capacity);

    int wordStart = 0;
    int wordLength = 0;
    int lastWordEnd = 0;

    // pSpaces[i] receives the whitespace before pWords[i], and pSpaces[0] holds any leading
    // whitespace. Whitespace after the last word ends up in neither array.
    while (wordStart + wordLength < pText.Length)
    {
      wordLength++;
      if (IsSpace(pText[wordStart])) {
        wordStart++;
        wordLength = 0;
      }
      else
      {
        var end = wordStart + wordLength;
        // Markup symbols found by ParseSymbol are absorbed into the current word so they are never
        // split.
        if (NGUIText.ParseSymbol (pText, ref end)) {
          wordLength = end - wordStart - 1;
        } else if (IsCompleteWord (pText, wordStart, wordLength)) {
          spaces.Add (pText.Substring (lastWordEnd, wordStart - lastWordEnd));
          words.Add (pText.Substring (wordStart, wordLength));
          lastWordEnd = wordStart + wordLength;
          wordStart += wordLength;
          wordLength = 0;
        }
      }

    }

    //Last word
    {
      // Adds the final word if the loop ended before IsCompleteWord closed it.
      if (wordLength > 0) {
        spaces.Add (pText.Substring (lastWordEnd, wordStart - lastWordEnd));
        words.Add (pText.Substring (wordStart, pText.Length - wordStart));
        lastWordEnd = wordStart + wordLength;
      }
    }

    pSpaces = spaces.ToArray();
    pWords = words.ToArray();

  }


  /// <summary>
  /// This is the NGUI procedure - except it operates on a char array instead of
  /// container class. The end object does not need to be appended
  /// </summary>
  /// <param name="word"></param>
  /// <returns></returns>
  static float WordGlyphLength(string word)
  {
    float total = 0f;
    int prev = 0;
    int previousChar = 0;
    //length of original Word passed in
    var endIndex = word.Length;

    for (var i = 0; i < word.Length; i++)
    {
      // ParseSymbol moves i past the markup. The decrement cancels the loop's increment, so the
      // next character is still measured.
      if (NGUIText.ParseSymbol(word, ref i)) {
        //inner word escape characters are ignored
        //but need to replay the current index, so we can hit the next if statement
        i--;
        continue;
      }
      previousChar = word[i];
      BMSymbol symbol = (NGUIText.useSymbols ? NGUIText.GetSymbol(word, i, endIndex) : null);

      float advance;
      if (symbol == null) {
        float gw = NGUIText.GetGlyphWidth(previousChar, prev);
        // A zero-width glyph adds nothing and resets the kerning pair.
        if (gw == 0)
        {
          prev = 0;
          continue;
        }
        advance = NGUIText.finalSpacingX + gw;

      } else {
        // Symbols use their own advance, scaled by the font scale.
        advance = NGUIText.finalSpacingX + symbol.advance * NGUIText.fontScale;
        i += symbol.sequence.Length - 1;
      }

      total += advance;
      prev = previousChar;
    }

    return total;
  }


  /// <summary>
  /// Determines if a section of characters in a string comprise a complete word.
  /// Words are always space separated.
  /// </summary>
  static bool IsCompleteWord(string pText, int pStart, int pLength)
  {
    // The end of the text always completes a word.
    if (pStart + pLength >= pText.Length) {
      return true;
    }

    var nextChar = pText[pStart + pLength];
    var lastChar = pText[pStart + pLength - 1];

    if (IsSpace (nextChar)) {
      return true;
    }


    // A surrogate pair is never split.
    if (Char.IsSurrogatePair(lastChar, nextChar)) {
      return false;
    }

    var lastIsEastern = IsEastern (lastChar);
    var nextIsEastern = IsEastern (nextChar);

    // After an eastern character every position is a break unless punctuation follows, so CJK text
    // wraps per character and keeps its punctuation attached.
    if (lastIsEastern && !Char.IsPunctuation (nextChar)) {
      return true;
    }

    //If last char isn't eastern and the next char is, the word is done.
    if (Char.IsLetter (lastChar) && Char.IsLetter (nextChar) && !lastIsEastern && nextIsEastern) {
      return true;
    }

    //Letter -> Numeral is complete
    if (lastIsEastern && Char.IsLetter(lastChar) && Char.IsNumber (nextChar)) {
      return true;
    }

    //Numeral -> Letter is complete
    if (Char.IsNumber(lastChar) && Char.IsLetter (nextChar)) {
      return true;
    }

    return false;

  }

  /// <summary>
  /// See NGUIText.GetGlyphWidth
  /// </summary>
  static bool IsEastern(char ch)
  {
    // Any character at or above U+3000 counts as eastern.
    return ch >= '\u3000';
  }
    
  // From NGUIText.IsSpace()
  static bool IsSpace (char c)
  {
    return c == '\n' || c == ' ' || c == '\u200a' || c == '\u200b' || c == '\u2009';
  }

  #endregion

  #region WRAP CLASSES

  //These two classes will expose the two new functions above through
  //the ITextWrapStyle interface.
  // - The default NGUI label word wrapping function gets an explicit definition
  // - The new wrapping functions get explicit definitions
    
  // The name of each ITextWrapStyle is what appears in label inspectors

  public class MinRaggedWrap : ITextWrapStyle
  {
    /// <summary>
    /// This name is both the registry key and the label shown in inspectors, so it must be unique
    /// across all styles.
    /// </summary>
    public string name { get { return "Min Ragged"; } }
    public bool WrapText (string text, out string finalText, int maxLineCount,
      bool keepCharCount, bool wrapLineColors, bool useEllipsis = false)
    {
      return WrapTextMinRagged(text, out finalText, maxLineCount, keepCharCount, wrapLineColors);
    }
  }

  public class MinRaggedOverrideLineBreaks : ITextWrapStyle
  {
    public string name { get { return "Min Ragged - Ignore Line breaks"; } }
    public bool WrapText (string text, out string finalText, int maxLineCount,
      bool keepCharCount, bool wrapLineColors, bool useEllipsis = false)
    {
      return WrapTextIgnoreLinebreaks(text, out finalText, maxLineCount, keepCharCount, wrapLineColors);
    }
  }
  #endregion


}
