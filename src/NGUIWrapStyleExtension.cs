using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Debug = UnityEngine.Debug;

/// <summary>
/// Registry of wrap styles keyed by name. The static constructor fills it once by scanning every
/// assembly loaded at that moment.
/// </summary>
public class NGUIWrapStyleExtension
{

  static Dictionary<string, ITextWrapStyle> mWrapTextStyles;
  static string[] mTextWrapStyleNames;

  static NGUIWrapStyleExtension()
  {
    mWrapTextStyles = new Dictionary<string, ITextWrapStyle>();
    FindTextWrapInterfaces();
  }



  /// <summary>
  /// Populates <see cref="mWrapTextStyles"/> with all wrap styles, even new ones that were not
  /// defined by default
  /// </summary>
  private static void FindTextWrapInterfaces()
  {
    mWrapTextStyles.Clear();
    mTextWrapStyleNames = null;
    Type wrapTextType = typeof(ITextWrapStyle);
    var matchingTypes = new List<Type>();
    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
    {
      try
      {
        // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot load, so
        // the catch skips that whole assembly.
        foreach (var type in assembly.GetTypes())
        {
          // Interfaces are skipped because Activator.CreateInstance cannot create them.
          if (type.IsInterface)
          {
            continue;
          }

          if (wrapTextType.IsAssignableFrom(type))
          {
            matchingTypes.Add(type);
          }
        }
      }
      catch (ReflectionTypeLoadException e)
      {
        Debug.LogError("[NGUITextExtension] ERROR! Failed to load types for assembly: " + assembly.FullName +  ". Some ITextWrapStyle interfaces may not be found, and wont be available! Error Message:" + e.Message);
      }
    }

    mTextWrapStyleNames = new string[matchingTypes.Count];

    for (int ix = 0; ix < matchingTypes.Count; ix++)
    {
      // Each implementing type needs a public parameterless constructor.
      ITextWrapStyle wrapStyle = (ITextWrapStyle)Activator.CreateInstance(matchingTypes[ix]);
      // When two styles share a name, the first one kept wins and its rival's slot in
      // mTextWrapStyleNames stays null.
      if (mWrapTextStyles.ContainsKey(wrapStyle.name))
      {
        Debug.LogError("NGUIText interface already exists with name:" + wrapStyle.name);
      }
      else
      {
        mWrapTextStyles.Add(wrapStyle.name, wrapStyle);
        mTextWrapStyleNames[ix] = wrapStyle.name;
      }
    }

  }


	/// <summary>
	/// The default wrap style. Unlike NGUI, this is defined in a separate class to allow overrides
	/// </summary>
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public class DefaultTextWrapStyle : ITextWrapStyle 
	{
		/// <summary>
		/// "Default" is the fallback key GetTextWrapStyle relies on, so renaming it breaks every
		/// lookup that falls back.
		/// </summary>
		public string name { get { return "Default"; } }

		public bool WrapText(string text, out string finalText, int maxLineCount, bool keepCharCount, bool wrapLineColors, bool useEllipsis = false)
		{
			return NGUIText.WrapTextDefault(text, out finalText, maxLineCount, keepCharCount, wrapLineColors, useEllipsis);
		}
	}

  /// <summary>
  /// Returns true if there is a text wrap style interface with the given name
  /// </summary>
  public static bool HasWrapTextStyle (string funcName)
  {
    return mWrapTextStyles.ContainsKey (funcName);
  }

  /// <summary>
  /// Returns an array of all the interface names for ITextWrapStyle's
  /// </summary>
  /// <returns>The text wrap style names.</returns>
  public static string[] GetTextWrapStyleNames ()
  {
    var res = new string[mTextWrapStyleNames.Length];
    // A copy is returned so callers cannot alter the cached name list.
    Array.Copy (mTextWrapStyleNames, res, mTextWrapStyleNames.Length);
    return res;
  }

  public static ITextWrapStyle GetTextWrapStyle (string name = "Default")
  {
    // Null or empty names, and unknown ones after logging, all resolve to the "Default" style.
    if (name == null || name.Length == 0) {
      name = "Default";
    }
    ITextWrapStyle wrapStyle;
    if (!mWrapTextStyles.TryGetValue (name, out wrapStyle)) {
      Debug.LogError (string.Format ("Unknown Wrap Text style: {0}", name));
      wrapStyle = mWrapTextStyles ["Default"];
    }
    return wrapStyle;
  }

}
