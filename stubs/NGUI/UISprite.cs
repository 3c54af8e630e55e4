// Stand-in for NGUI's UISprite (NGUI not shipped): a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}
