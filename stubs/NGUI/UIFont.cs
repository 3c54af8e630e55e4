// Stand-in for NGUI's UIFont (NGUI not shipped): a font asset that wraps a dynamic font, may forward to a replacement font, and holds symbols.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] UIFont mReplacement;
	[SerializeField] List<BMSymbol> mSymbols = new List<BMSymbol>();

	/// <summary>Read through the replacement font when one is set, as NGUI does.</summary>
	public Font dynamicFont
	{
		get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; }
		set { if (mReplacement != null) mReplacement.dynamicFont = value; else mDynamicFont = value; }
	}

	/// <summary>Another font that every use of this one is sent on to (a font never replaces itself).</summary>
	public UIFont replacement
	{
		get { return mReplacement; }
		set { mReplacement = value == this ? null : value; }
	}

	public List<BMSymbol> symbols { get { return mReplacement != null ? mReplacement.symbols : mSymbols; } }
}
