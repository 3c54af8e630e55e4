// Stand-in for NGUI's UILabel (NGUI not shipped): a text widget with font, size, gradient and effect settings (nothing is drawn).
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }

	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
}
