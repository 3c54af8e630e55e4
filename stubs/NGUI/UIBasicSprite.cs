// Stand-in for NGUI's UIBasicSprite (NGUI not shipped): the fill amount and gradient shared by UISprite and UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public bool applyGradient = false;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	/// <summary>How much of a filled sprite shows, 0 to 1.</summary>
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
