// Stand-in for NGUI's UIAtlas (NGUI not shipped): a list of named sprites looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	/// <summary>The sprite with that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < mSprites.Count; ++i)
		{
			if (mSprites[i] != null && mSprites[i].name == name) return mSprites[i];
		}
		return null;
	}
}
